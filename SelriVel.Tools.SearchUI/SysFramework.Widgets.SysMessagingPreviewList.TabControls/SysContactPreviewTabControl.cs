/*
 * Shows a contact in the preview: after the base fills the properties tab, the name, company,
 * first e-mail address and two telephone numbers become header lines above the notes.
 */
using System.Text;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of a contact: name, company, e-mail addresses and telephone numbers above its notes.
    /// </summary>
    public class SysContactPreviewTabControl : SysPreviewTabControl
    {
        public override void SetObjectToView(object p_objItem)
        {
            base.SetObjectToView(p_objItem);
            ContactItem l_objContact = p_objItem as ContactItem;
            if (l_objContact == null)
                return;

            StringBuilder l_sbHeader = new StringBuilder();
            // Trim drops the joining space when a part is missing: FirstName "Ann" with no last
            // name gives "Ann", and with neither part the name is empty.
            l_sbHeader.AppendLine("Name: " + (l_objContact.FirstName + " " + l_objContact.LastName).Trim());
            l_sbHeader.AppendLine("Company: " + l_objContact.CompanyName);
            l_sbHeader.AppendLine("E-mail: " + l_objContact.Email1Address);
            l_sbHeader.AppendLine("Business phone: " + l_objContact.BusinessTelephoneNumber);
            l_sbHeader.AppendLine("Mobile phone: " + l_objContact.MobileTelephoneNumber);
            // The notes are always passed as plain text, so ShowText raises onNonHtmlBodyFound,
            // escapes them and turns their line breaks into <br>.
            ShowText(l_sbHeader.ToString(), l_objContact.Body, false);
        }
    }
}
