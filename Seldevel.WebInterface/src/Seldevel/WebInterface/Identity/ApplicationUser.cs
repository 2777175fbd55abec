using Microsoft.AspNetCore.Identity;

namespace Seldevel.WebInterface.Identity
{
	//we store temporary root tokens as application users to save some implementation here and reuse the system we have
	//so we need this property to distinguish them
	public class ApplicationUser : IdentityUser
	{
		/// <summary>
		/// True marks a root session, which gets every management right and cannot change a
		/// password.
		/// </summary>
		public bool IsRoot { get; set; }
		/// <summary>
		/// True marks a live-share viewer, which gets no management rights.
		/// </summary>
		public bool IsLiveShare { get; set; }
	}
}
