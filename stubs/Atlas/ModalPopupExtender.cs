// Stand-in for AtlasControlToolkit.ModalPopupExtender, which no registry serves: a few lines of
// script that show the popup on the target's click, hide it on cancel and run the OK script.
using System.Web.UI;

namespace AtlasControlToolkit
{
    public class ModalPopupExtender : Control
    {
        private string targetControlID;
        private string popupControlID;
        private string okControlID;
        private string cancelControlID;
        private string onOkScript;

        public string TargetControlID
        {
            get { return targetControlID; }
            set { targetControlID = value; }
        }

        public string PopupControlID
        {
            get { return popupControlID; }
            set { popupControlID = value; }
        }

        public string OkControlID
        {
            get { return okControlID; }
            set { okControlID = value; }
        }

        public string CancelControlID
        {
            get { return cancelControlID; }
            set { cancelControlID = value; }
        }

        public string OnOkScript
        {
            get { return onOkScript; }
            set { onOkScript = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The popup is only hidden and shown through its display style here; the toolkit's
            // ModalPopupExtender also covers the page with a modal background and keeps the popup
            // centred.
            writer.Write("<script type=\"text/javascript\">(function(){var p=" + Element(popupControlID) + ";p.style.display='none';");
            OnClick(writer, targetControlID, "p.style.display='block';");
            OnClick(writer, cancelControlID, "p.style.display='none';");
            OnClick(writer, okControlID, onOkScript + ";p.style.display='none';");
            writer.Write("})();</script>");
        }

        private void OnClick(HtmlTextWriter writer, string controlID, string script)
        {
            writer.Write(Element(controlID) + ".onclick=function(){" + script + "return false;};");
        }

        private string Element(string controlID)
        {
            return "document.getElementById('" + NamingContainer.FindControl(controlID).ClientID + "')";
        }
    }
}
