using System.Xml;

namespace Talrelor.DALLENOR.CompactUtilities
{
    /// <summary>
    /// The XML that sets properties of a page's controls, in the shape of the pages' status and
    /// defaults documents: &lt;Page&gt;&lt;Name&gt;page&lt;/Name&gt;&lt;ControlsState&gt; with one
    /// element per control and, in it, one element per property holding the value as text.
    /// A page applies it to its controls by name.
    /// </summary>
    public class UpdateControlsXml
    {
        private readonly XmlDocument document = new XmlDocument();

        public UpdateControlsXml(string pageName)
        {
            XmlNode page = document.AppendChild(document.CreateElement("Page"));
            page.AppendChild(document.CreateElement("Name")).InnerText = pageName;
            page.AppendChild(document.CreateElement("ControlsState"));
        }

        public void SetProperty(string controlName, string propertyName, string value)
        {
            SetProperty(document, controlName, propertyName, value);
        }

        /// <summary>
        /// Sets a property of a control in a page document, adding the elements it lacks.
        /// </summary>
        public static void SetProperty(XmlDocument page, string controlName, string propertyName, string value)
        {
            XmlNode controls = page.DocumentElement["ControlsState"];
            XmlNode control = controls[controlName] ?? controls.AppendChild(page.CreateElement(controlName));
            XmlNode property = control[propertyName] ?? control.AppendChild(page.CreateElement(propertyName));
            property.InnerText = value;
        }

        public override string ToString()
        {
            return document.OuterXml;
        }
    }
}
