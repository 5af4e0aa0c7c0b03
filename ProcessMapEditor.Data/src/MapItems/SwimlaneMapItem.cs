/*
 * Draws a swimlane map item. A background SVG fills the whole item, and a role box along its top
 * shows the Role text. All visuals come from the item's SwimlaneTemplate. Before either template
 * image is drawn or handed out, this item's RenderHelper is assigned to it, because the helper is
 * stored on the template's image rather than on the item.
 */
using System;
using System.Drawing;
using ProcessMapEditor.Data.Templates;
using ProcessMapEditor.Data.MapItems.Attributes;

namespace ProcessMapEditor.Data.MapItems
{
	/// <summary>
	/// Summary description for SwimlaneMapItem.
	/// </summary>
	public class SwimlaneMapItem : ProcessMapItem, ISvgImageItem
	{
		string _role;

		[Obsolete("This constructor is only used by serialization")]
		public SwimlaneMapItem()
			: base()
		{
		}

		public SwimlaneMapItem(ProcessMap map, SwimlaneTemplate template)
			: base(map, template)
		{
		}

		public SwimlaneTemplate SwimlaneTemplate
		{
			get
			{
				// Null when the item's template is not a SwimlaneTemplate.
				return Template as SwimlaneTemplate;
			}
		}

		public string Role
		{
			get
			{
				return _role;
			}
			set
			{
				_role = value;
			}
		}
		#region ISvgImageItem Members

		public ProcessMapSvgInfo BoundingSvgInfo
		{
			get
			{
				if ( SwimlaneTemplate != null && SwimlaneTemplate.SvgBackgroundImage != null )
				{
					// Points the template's background image at this item's RenderHelper before
					// returning it. Returns null when there is no swimlane template or it has no
					// background image.
					SwimlaneTemplate.SvgBackgroundImage.SvgRenderHelper = RenderHelper;
					return SwimlaneTemplate.SvgBackgroundImage;
				}
				return null;
			}
		}

		#endregion

		public override void Render(Graphics g, PointF offset)
		{
			// Requires a SwimlaneTemplate with both SVG images set. The lock serialises renders of
			// this item while the helpers are assigned and used.
			lock (this)
			{
				// The role box spans the item's full width but is only RoleBoxHeight tall. For
				// example, a 300-wide item with RoleBoxHeight 40 gets a 300 by 40 box drawn at the
				// same offset as the background.
				SizeF roleImageSize = new SizeF(Size.Width, SwimlaneTemplate.RoleBoxHeight);

				// set SvgRenderHelper on svg images
				SwimlaneTemplate.SvgBackgroundImage.SvgRenderHelper = RenderHelper;
				SwimlaneTemplate.SvgRoleImage.SvgRenderHelper = RenderHelper;

				// render svg background image
				SwimlaneTemplate.SvgBackgroundImage.Render(g, offset, this.Size, false);

				// render svg role image
				SwimlaneTemplate.SvgRoleImage.Render(g, offset, roleImageSize, false);

				// render role
				DrawText(g, Role, SwimlaneTemplate.RoleTextInfo, roleImageSize, offset, SwimlaneTemplate.SvgRoleImage);
			}
		}
	}

	public interface ISvgImageItem
	{
		ProcessMapSvgInfo BoundingSvgInfo { get; }
	}
}
