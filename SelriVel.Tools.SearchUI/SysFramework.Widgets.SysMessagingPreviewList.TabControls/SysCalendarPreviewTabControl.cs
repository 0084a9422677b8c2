/*
 * Shows an appointment in the preview. The base fills the properties tab, then the subject,
 * location, start and end become header lines, and the body goes to ShowText, which highlights the
 * hits. An item that is not an AppointmentItem gets only the base's work.
 */
using System.Text;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of a calendar item: subject, location, start and end above its body.
    /// </summary>
    public class SysCalendarPreviewTabControl : SysPreviewTabControl
    {
        public override void SetObjectToView(object p_objItem)
        {
            base.SetObjectToView(p_objItem);
            AppointmentItem l_objAppointment = p_objItem as AppointmentItem;
            if (l_objAppointment == null)
                return;

            StringBuilder l_sbHeader = new StringBuilder();
            l_sbHeader.AppendLine("Subject: " + l_objAppointment.Subject);
            l_sbHeader.AppendLine("Location: " + l_objAppointment.Location);
            l_sbHeader.AppendLine("Start: " + l_objAppointment.Start);
            l_sbHeader.AppendLine("End: " + l_objAppointment.End);
            // The plain body wins. HTML is used only when the plain body is empty and the HTML
            // body is not: an empty Body with HTMLBody set gives true, while both set gives false
            // and shows Body.
            bool l_blHtml = string.IsNullOrEmpty(l_objAppointment.Body) && !string.IsNullOrEmpty(l_objAppointment.HTMLBody);
            ShowText(l_sbHeader.ToString(), l_blHtml ? l_objAppointment.HTMLBody : l_objAppointment.Body, l_blHtml);
        }
    }
}
