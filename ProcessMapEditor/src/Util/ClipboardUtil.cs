/*
 * Keeps one hidden FlowChart as a shared clipboard and copies selected boxes, group boxes, tables
 * and arrows between it and an editing chart. Copy resets the paste offset and fills the
 * clipboard; Cut copies and then deletes the source selection; Paste copies the clipboard's
 * selection into a target chart, shifted further on each paste. CopySelectedItems maps each source
 * object to its copy in a hashtable so that arrows can be rebuilt between the copied ends, and
 * then selects the new objects in the target.
 */
using System;
using System.Collections;
using System.Drawing;
using ProcessMapEditor.Data.V2;
using MindFusion.Diagramming.WinForms;

namespace ProcessMapEditor.Util
{
	/// <summary>
	/// Provides functionality for copying, cutting and pasting of graph objects.
	/// </summary>
	public class ClipboardUtil
	{
		private const int OffsetIncrement = 5;

		private static FlowChart clipboard;
		/// <summary>
		/// Running paste offset: Copy sets it to 0 and each Paste adds OffsetIncrement, so after
		/// one copy the first paste lands 5 units right and down, the second 10.
		/// </summary>
		private static int offsetPt;

    private ClipboardUtil()
		{
		}

		static ClipboardUtil()
		{
			clipboard = new FlowChart();
		}

    [CLSCompliant(false)]
		public static void Copy(FlowChart source)
		{
			offsetPt = 0;
			// The clipboard chart is cleared first, so it holds only the latest copied selection.
			clipboard.ClearAll();
			CopySelectedItems(source, clipboard, false);
		}

    [CLSCompliant(false)]
		public static void Cut(FlowChart source)
		{
			if(source.Selection.Objects.Count == 0)
				return;

			Copy(source);

			// store selected objects

			ChartObjectCollection coll = new ChartObjectCollection();
			foreach(ChartObject o in source.Selection.Objects)
				coll.Add(o);

			// delete selected objects

			source.Selection.Clear();
			foreach(ChartObject o in coll)
				source.DeleteObject(o);
		}
		
		/// <summary>
		/// Pastes the objects that are currently in the clipboard to this flowchart.
		/// </summary>
    [CLSCompliant(false)]
		public static void Paste(FlowChart target)
		{
			CopySelectedItems(clipboard, target, true);
		}

    public static bool IsClipboardEmpty()
    {
      // Emptiness is judged by the clipboard's selection, which CopySelectedItems fills with the
      // objects it copied in.
      if (clipboard.Selection.Objects.Count == 0)
        return true;
      else
        return false;
    }

    public static void EmptyClipboard()
    {
      // offsetPt is not reset here; it keeps its value until the next Copy.
      clipboard = new FlowChart();
    }

		private static void CopySelectedItems(FlowChart src, FlowChart target, bool offset)
		{
			if(src.Selection.Objects.Count == 0)
				return;

			target.Selection.Clear();

			// Only Paste passes true, so copying into the clipboard never shifts objects.
			if(offset)
				offsetPt += OffsetIncrement;

			// copy boxes

			Hashtable hash = new Hashtable();

			// newNodes omits boxes copied as members of a group, so only top-level copies are
			// offset and selected below.
			ArrayList newObjects = new ArrayList();
			ArrayList newNodes = new ArrayList();

			foreach(Box box in src.Selection.Boxes)
			{
        
				ProcessItem item = box.Tag as ProcessItem;
				if(item != null) 
				{
					// CopyToChart creates the item and its data in the target; its chart box is
					// read back through newItem.Box.
					ProcessItem newItem = item.CopyToChart(target); //this now copies the data also.. but doesnt copy the flowchart items - we have to copy those below
					Box newBox = newItem.Box;

					hash.Add(box, newBox);
					newObjects.Add(newBox);
					newNodes.Add(newBox);

					// copy labels of group box
					// NOTE: these labels may be moved out of the group box!
					if(box.SubordinateGroup != null && newBox.SubordinateGroup != null) 
					{
						// Labels are paired by index up to the shorter of the two lists, so arrows
						// ending on a label can find its copy in the hash.
						for(int j = 0; j < box.SubordinateGroup.AttachedObjects.Count 
							&& j < newBox.SubordinateGroup.AttachedObjects.Count; j++) 
						{
							ChartObject label = box.SubordinateGroup.AttachedObjects[j];
							ChartObject newLabel = newBox.SubordinateGroup.AttachedObjects[j];
							
							hash.Add(label, newLabel);
						}
					}
				} 
        else
				if(box.Tag != null && box.Tag.GetType() == typeof(String) && (string)box.Tag == "GROUP")
				{
					// A group box, tagged with the string "GROUP", is rebuilt as a transparent
					// rectangle at the same bounds with ZIndex 0.
					Box newBox = target.CreateBox(box.BoundingRect.X, box.BoundingRect.Y, box.BoundingRect.Width, box.BoundingRect.Height);
					newBox.Style = BoxStyle.Rectangle;
					newBox.FillColor = Color.Transparent;
					newBox.ShadowColor = Color.Transparent;
					newBox.FrameColor = Color.Transparent;
					newBox.Tag = "GROUP";
					newBox.ZIndex = 0;
				
					hash.Add(box, newBox);
					newObjects.Add(newBox);
					newNodes.Add(newBox);

					// Every attached box carrying a ProcessItem is copied and then attached to the
					// new group.
					foreach(Box subordinate in box.SubordinateGroup.AttachedObjects)
					{
						ProcessItem subItem = subordinate.Tag as ProcessItem;
						if(subItem != null) 
						{
							ProcessItem newSubItem = subItem.CopyToChart(target);
							Box newSubBox = newSubItem.Box;

							hash.Add(subordinate, newSubBox);
							newObjects.Add(newSubBox);

							// copy labels of subordinate box
							// NOTE: these labels may be moved out of the group box!
							if(subordinate.SubordinateGroup != null && newSubBox.SubordinateGroup != null) 
							{
								for(int j = 0; j < subordinate.SubordinateGroup.AttachedObjects.Count 
									&& j < newSubBox.SubordinateGroup.AttachedObjects.Count; j++) 
								{
									ChartObject label = subordinate.SubordinateGroup.AttachedObjects[j];
									ChartObject newLabel = newSubBox.SubordinateGroup.AttachedObjects[j];
									
									hash.Add(label, newLabel);
								}
							}
							
							// The copy is detached before being attached to the new group.
							newSubBox.Detach();
							
							// The attachment is given in percent of the group's bounds: with the
							// group at X 100 and width 200, a box at X 150 and width 50 gives x =
							// 25 and w = 50, the percent of its right edge.
							int x = Convert.ToInt32( ( (newSubBox.BoundingRect.X - box.BoundingRect.X) / box.BoundingRect.Width)  * 100 );
							int y = Convert.ToInt32( ( (newSubBox.BoundingRect.Y - box.BoundingRect.Y) / box.BoundingRect.Height) * 100);
							int w = Convert.ToInt32( (((newSubBox.BoundingRect.X - box.BoundingRect.X) + newSubBox.BoundingRect.Width) / box.BoundingRect.Width)  * 100 ); //added width of box
							int h = Convert.ToInt32( (((newSubBox.BoundingRect.Y - box.BoundingRect.Y) + newSubBox.BoundingRect.Height) / box.BoundingRect.Height) * 100); //added height of box
							newSubBox.AttachTo(newBox,x ,y ,w ,h );
						}	// if
					}	// foreach
			
					if(newBox.SubordinateGroup != null)
						newBox.SubordinateGroup.AutoDeleteItems = true;

				}
				else
				{
					//its probably a label, the items are well handled in the copy ProcessItem code;
				}

			}

			foreach(Table table in src.Selection.Tables)
			{
				// Tables are copied with the Table copy constructor and added directly.
				Table newTable = new Table(table);
				target.Add(newTable);
				hash.Add(table, newTable);
				newObjects.Add(newTable);
				newNodes.Add(newTable);
			}

			// copy arrows

			foreach(Arrow arrow in src.Selection.Arrows)
			{
				// An arrow is copied only when both its origin and destination were copied; any
				// other selected arrow is dropped.
				Node origin = hash[arrow.Origin] as Node;
				
				if(origin != null)
				{
					Node dest = hash[arrow.Destination] as Node;
					
					if(dest != null)
					{
						Arrow newArrow = new Arrow(arrow, origin, dest);
						newArrow.Tag = arrow.Tag;
						target.Add(newArrow);
						newObjects.Add(newArrow);
						newNodes.Add(newArrow);
						hash.Add(arrow, newArrow);
					}
				}
			}

			target.Selection.Clear();

			// apply positional offset and add objects to selection
			foreach(ChartObject obj in newNodes)
			{
				if(offset)
				{
					if(obj is Node)
					{
						Node node = obj as Node;

						RectangleF rect = node.BoundingRect;
						rect.Offset(offsetPt, offsetPt);
						node.BoundingRect = rect;
					}

					if(obj is Arrow)
					{
						Arrow arrow = obj as Arrow;
                        // Only inner control points are shifted; the first and last, at the
                        // arrow's ends, are skipped.
                        for (int i = 1; i < arrow.ControlPoints.Count - 1; i++)
						{
                            PointF pt = arrow.ControlPoints[i];
                            arrow.ControlPoints[i] = new PointF(pt.X + offsetPt, pt.Y + offsetPt);
						}
						arrow.UpdateFromPoints();
					}
				}

				target.Selection.AddObject(obj);
			}
		}
	}
}
