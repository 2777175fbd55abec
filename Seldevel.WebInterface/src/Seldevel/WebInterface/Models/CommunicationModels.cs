/*
 * Plain data shapes for the web interface: a copy of a grid column definition, live share links
 * with their logged events, login input and a description of the current caller. The only logic is
 * the copying in FromColumnDef and the ServiceUser constructor; [Key] marks DbId as the primary
 * key of both share types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Seldevel.WebInterface.Identity;
using Seldevel.Licensing;
using Seldevel.Model;

namespace Seldevel.WebInterface.Models
{
    public class ColumnDefDTO
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Hint { get; set; }
        public string Caption { get; set; }
        public string MenuCaption { get; set; }
        /// <summary>
        /// Prompt is used only when nothing sets the property; FromColumnDef always overwrites it
        /// with the source value.
        /// </summary>
        public GridType GridType { get; set; } = GridType.Prompt;
        public ColumnAlignment Align { get; set; }
        public bool CanChangeVisible { get; set; }
        public float SizeAbility { get; set; }
        public bool Visible { get; set; }
        public float Width { get; set; }

        /// <summary>
        /// Copies every ColumnDef property field by field into a new DTO, and a null inDef throws
        /// on the first property read.
        /// </summary>
        public static ColumnDefDTO FromColumnDef(ColumnDef inDef)
        {
            return new ColumnDefDTO()
            {
                Align = inDef.Align,
                Caption = inDef.Caption,
                Hint = inDef.Hint,
                Name = inDef.Name,
                Type = inDef.Type,
                Visible = inDef.Visible,
                Width = inDef.Width,
                GridType = inDef.GridType,
                MenuCaption = inDef.MenuCaption,
                SizeAbility = inDef.SizeAbility,
                CanChangeVisible = inDef.CanChangeVisible,
            };
        }
    }

    /// <summary>
    /// One logged event for a share link, such as an action taken from an IP address at a given
    /// Date.
    /// </summary>
    public class LiveShareHistory
    {
        [Key]
        public long DbId { get; set; }
        public long LinkId { get; set; }

        /// <summary>
        /// Link and LinkId name the same share link, one as the loaded object and the other as its
        /// key value.
        /// </summary>
        public LiveShareLink Link { get; set; }
        public DateTime Date { get; set; }

        public string IPAddress { get; set; }
        public string Action { get; set; }
        public string LogText { get; set; }
    }
    public class LiveShareLink
    {
        [Key]
        public long DbId { get; set; }
        public string ShareId { get; set; }
        public string SecurePW { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// New links start active unless the caller sets Active to false.
        /// </summary>
        public bool Active { get; set; } = true;
        public DateTime CreationDate { get; set; }
        /// <summary>
        /// Left null when the link has no expiration date.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
        public string SummaryID { get; set; }
        public string TargetID { get; set; }
        public string CreatedByUser { get; set; }
    }

    public class LoginModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
    }
    public class ServiceUser
    {
        public IEnumerable<string> Claims { get; set; }
        public string Username { get; set; }
        public string Message { get; set; }
        public bool IsLiveshare { get; set; }
        public bool IsUser { get; set; }
        public bool IsRoot { get; set; }

        public LicenseStatusMode LicenseMode { get; set; }

        public ServiceUser()
        {

        }

        /// <summary>
        /// Only Username is taken from authUser, so claims, flags and LicenseMode keep their
        /// defaults. A null authUser gives an object with every field at its default, the same as
        /// the parameterless constructor.
        /// </summary>
        public ServiceUser(ApplicationUser authUser)
        {
            if (authUser != null)
                Username = authUser.UserName;
        }
    }
}
