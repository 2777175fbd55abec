// Stand-in for the client that uploads chart images to the maker's cloud. The cloud can't be
// reached from here, so every upload fails as it would against an unreachable server.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

public class ImageTransferClient
{
	public ImageTransferClient(object license, string url)
	{
	}

	public Task<string> A(MemoryStream image, object route)
	{
		return Task.FromException<string>(new HttpRequestException());
	}
}
