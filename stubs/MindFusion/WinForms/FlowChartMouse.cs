// Stand-in for the MindFusion diagram component (old FlowChart API): selecting, moving and connecting items with the mouse.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public partial class FlowChart {
        private enum DragMode { None, Move, Link }

        private bool _pressed;
        private DragMode _dragMode;
        private ChartObject _dragItem;
        private PointF _dragStart, _dragPoint;
        private ChartObject[] _selectionAtPress;

        /// <summary>Raised when a click or a drag of the mouse has changed the selection.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>The topmost visible item at the point; a node attached to a group stands for the group's main node.</summary>
        private ChartObject ItemAt(PointF point) {
            float tolerance = 3 / PixelsPerUnit;
            ChartObject item = _zOrder.LastOrDefault(o => o.Visible && o.HitTest(point, tolerance));
            Node node = item as Node;
            while (node != null && node.MasterGroup != null) {
                node = node.MasterGroup.MainObject;
                item = node;
            }
            return item;
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || Behavior == BehaviorType.DoNothing) {
                return;
            }
            Focus();
            _pressed = true;
            _dragMode = DragMode.None;
            _dragStart = _dragPoint = ClientToDocF(e.Location);
            _dragItem = ItemAt(_dragStart);
            _selectionAtPress = _selection.Objects.ToArray();
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (!_pressed) {
                return;
            }
            PointF point = ClientToDocF(e.Location);
            if (_dragMode == DragMode.None) {
                Node node = _dragItem as Node;
                float dx = (point.X - _dragStart.X) * PixelsPerUnit, dy = (point.Y - _dragStart.Y) * PixelsPerUnit;
                // A drag from empty space or from an arrow does nothing in this stub, unlike
                // MindFusion, which draws a selection rectangle there or, with the FlowChart
                // behavior, creates a box.
                if (node == null || dx * dx + dy * dy < 16) {
                    return;
                }
                // A press on a selection handle still moves or links the whole node here, unlike
                // MindFusion, which resizes the node from its handles.
                _dragMode = node.Selected || Behavior != BehaviorType.FlowChart ? DragMode.Move : DragMode.Link;
                if (_dragMode == DragMode.Move && !node.Selected) {
                    Select(node, false);
                }
            }
            if (_dragMode == DragMode.Move) {
                foreach (Node node in _selection.Objects.OfType<Node>().Where(n => !n.Locked)) {
                    RectangleF r = node.BoundingRect;
                    r.Offset(point.X - _dragPoint.X, point.Y - _dragPoint.Y);
                    node.BoundingRect = r;
                }
            }
            _dragPoint = point;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            if (!_pressed) {
                return;
            }
            _pressed = false;
            PointF point = ClientToDocF(e.Location);
            if (_dragMode == DragMode.None) {
                if (_dragItem == null) {
                    _selection.Clear();
                } else {
                    Select(_dragItem, (ModifierKeys & Keys.Control) != 0 && _selection.AllowMultiSel);
                }
            } else if (_dragMode == DragMode.Move) {
                if (AlignToGrid && GridSizeX > 0 && GridSizeY > 0) {
                    foreach (Node node in _selection.Objects.OfType<Node>().Where(n => !n.Locked)) {
                        RectangleF r = node.BoundingRect;
                        r.Location = new PointF((float)Math.Round(r.X / GridSizeX) * GridSizeX, (float)Math.Round(r.Y / GridSizeY) * GridSizeY);
                        node.BoundingRect = r;
                    }
                }
                Dirty = true;
            } else {
                Node origin = (Node)_dragItem;
                Node destination = ItemAt(point) as Node;
                if (destination != null && destination != origin) {
                    if (SelectAfterCreate) {
                        _selection.Objects.Clear();
                    }
                    CreateArrow(origin, origin.NearestAnchor(_dragStart, true), destination, destination.NearestAnchor(point, false));
                }
            }
            _dragMode = DragMode.None;
            Invalidate();
            if (SelectionChanged != null && !_selectionAtPress.SequenceEqual(_selection.Objects)) {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Selects the item alone, or toggles it in the selection when adding.</summary>
        private void Select(ChartObject item, bool add) {
            if (!add) {
                _selection.Objects.Clear();
                _selection.AddObject(item);
            } else if (item.Selected) {
                _selection.RemoveObject(item);
            } else {
                _selection.AddObject(item);
            }
            Invalidate();
        }
    }
}
