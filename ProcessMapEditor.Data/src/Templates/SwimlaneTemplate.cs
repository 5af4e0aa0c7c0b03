/*
 * Describes a swimlane template: role text settings, a horizontal flag and two SVG images, one for
 * the role box and one for the background. While no size has been set, Size falls back to the
 * background image's viewport size the first time it is read. RoleBoxHeight comes from the role
 * image's viewport.
 */
using ProcessMapEditor.Data.Templates;
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;

namespace ProcessMapEditor.Data.Templates {
    public class SwimlaneTemplate : ProcessMapItemTemplate {

        private ProcessMapTextInfo _roleTextInfo = new ProcessMapTextInfo(ProcessMapTextInfoLocation.Center, 0);
        private bool _horizontal;
        private ProcessMapSvgInfo _svgRoleImage;
        private ProcessMapSvgInfo _svgBackgroundImage;

        [XmlIgnore, Browsable(false)]
        public int RoleBoxHeight {
            get {
                // Truncates the role image's viewport height to an int, so 42.8 becomes 42.
                // SvgRoleImage must be set before this is read.
                return (int)(SvgRoleImage.ViewPortSize.Height);
            }
        }

        [XmlAttribute("horizontal"), Category("Behavior")]
        public bool Horizontal {
            get {
                return _horizontal;
            }
            set {
                _horizontal = value;
            }
        }

        [Editor(typeof(Se.AlteTec.Windows.Forms.Design.PropertyGridEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ProcessMapTextInfo RoleTextInfo {
            get {
                return _roleTextInfo;
            }
            set {
                _roleTextInfo = value;
            }
        }

        [Editor(typeof(ProcessMapEditor.Data.Design.ProcessMapSvgInfoEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("Images")]
        public ProcessMapSvgInfo SvgRoleImage {
            get {
                return _svgRoleImage;
            }
            set {
                _svgRoleImage = value;
            }
        }

        [Editor(typeof(ProcessMapEditor.Data.Design.ProcessMapSvgInfoEditor), typeof(System.Drawing.Design.UITypeEditor)), Category("Images")]
        public ProcessMapSvgInfo SvgBackgroundImage {
            get {
                return _svgBackgroundImage;
            }
            set {
                _svgBackgroundImage = value;
            }
        }

        [XmlIgnore]
        public override Size Size {
            get {
                // When no size has been set, the first read stores the background image's viewport
                // size through the setter, so later reads return that stored value. Without a
                // background image, the empty size is returned.
                if (base.Size == Size.Empty && this.SvgBackgroundImage != null) {
                    this.Size = this.SvgBackgroundImage.ViewPortSize.ToSize();
                }
                return base.Size;
            }
            set {
                // Setting a non-empty size here stops the getter from falling back to the
                // background image.
                base.Size = value;
            }
        }

        [Obsolete("This constructor is only used by serialization", false)]
        public SwimlaneTemplate() { }
    }
}
