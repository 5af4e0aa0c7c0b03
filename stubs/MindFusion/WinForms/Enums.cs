// Stand-in for the MindFusion diagram component (old FlowChart API): the enumerations of the chart settings and items.
namespace MindFusion.Diagramming.WinForms {
    using System;

    /// <summary>The shape drawn at an end of an arrow.</summary>
    public enum ArrowHead {
        None, Arrow, Triangle, Pointer, DoubleArrow, BowArrow, Quill, Circle, Rhombus, Tetragon, Pentagon,
        Reversed, ReversedTriangle, ReversedWithCircle, ReversedWithLine, Slash, BackSlash
    }

    /// <summary>How an arrow joins its control points.</summary>
    public enum ArrowStyle { Polyline, Bezier, Cascading }

    /// <summary>Where the text of an arrow is drawn.</summary>
    public enum ArrowTextStyle { Center, Rotated, OverLongestSegment }

    /// <summary>Rectangle draws the bounding rectangle; Custom draws the box's ShapeTemplate.</summary>
    public enum BoxStyle { Rectangle, Custom }

    /// <summary>How a selected item shows its handles.</summary>
    public enum HandlesStyle { SquareHandles, SquareHandles2, All, DashFrame, Invisible, InvisibleMove }

    /// <summary>The handles a box enables.</summary>
    [Flags]
    public enum Handles {
        None = 0,
        ResizeTopLeft = 1, ResizeTopRight = 2, ResizeBottomRight = 4, ResizeBottomLeft = 8,
        ResizeTopCenter = 16, ResizeMiddleRight = 32, ResizeBottomCenter = 64, ResizeMiddleLeft = 128,
        Move = 256, Rotate = 512, Rotation = Rotate, Label = 1024,
        Standard = Move | ResizeTopLeft | ResizeTopRight | ResizeBottomRight | ResizeBottomLeft
            | ResizeTopCenter | ResizeMiddleRight | ResizeBottomCenter | ResizeMiddleLeft
    }

    public enum ShadowsStyle { None, OneLevel, ZOrder }

    /// <summary>None draws boxes only the standard way, Additional raises DrawBox after it, Full raises DrawBox instead.</summary>
    public enum CustomDraw { None, Additional, Full }

    public enum ArrowCrossings { Straight, Arcs }

    public enum MarkStyle { None, Rectangle }

    public enum RestrictToDoc { NoRestriction, InsideOnly }

    /// <summary>Whether the document grows to take in the items (see FlowChart.AutoSizeDoc).</summary>
    public enum AutoSize { None, RightAndDown, AllDirections }

    public enum SnapToAnchor { OnCreate, OnCreateOrModify }

    /// <summary>Always shows the anchor marks of every node, Auto those of the selected nodes.</summary>
    public enum ShowAnchors { Never, Auto, Always }

    /// <summary>
    /// DoNothing ignores the mouse. Modify selects and moves items. FlowChart also draws an arrow when the
    /// mouse is dragged from a node that is not selected.
    /// </summary>
    public enum BehaviorType { DoNothing, Modify, FlowChart }

    public enum GridStyle { Points, Lines }

    /// <summary>Fit keeps the proportions of a box image, Stretch fills the box.</summary>
    public enum ImageAlign { Fit, Stretch }
}
