/*
 * Holds the values one link needs: address, name, image, target and alternative text. Each
 * property is a plain get/set over its own field with no checks, so any value may be null.
 */
namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.Data
{
    public class DocumentHtmlLink
    {
        private string _link;
        private string _name;
        private string _image;
        private string _target;
        private string _altText;

        public string Link
        {
            get { return _link; }
            set { _link = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Image
        {
            get { return _image; }
            set { _image = value; }
        }

        public string Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public string AltText
        {
            get { return _altText; }
            set { _altText = value; }
        }
    }
}
