namespace ProcessMapEditor.Data
{
    /// <summary>
    /// Indicates type of the document
    /// </summary>
    public enum DocumentTypes
    {
        /// <summary>
        /// The numeric values are stored in serialized XML, so they must not be renumbered. They
        /// are listed out of order, and Word is 3.
        /// </summary>
        EPiPage = 0, 
        /// <summary>
        /// The owner object is ProcessMap, and it identifies the root content page.
        /// </summary>
        ProcessMap = 1, 
        /// <summary>
        /// The owner object is mapitem or subprocessmap, document link is not a content link.
        /// </summary>
        ExternalLink = 2,
        /// <summary>
        /// Excel document: mimetype = application/msexcel
        /// </summary>
        Excel = 4, 
        Folder = 5,
        Default = 10,

        /// <summary>
        /// Anything not recognized by the system gets this value
        /// </summary>
        Other = 6,
        /// <summary>
        /// PDF document: mimetype = application/pdf
        /// </summary>
        Pdf = 7,
        /// <summary>
        /// Powerpoint document: mimetype=application/mspowerpoint
        /// </summary>
        Powerpoint = 8,
        Custom = 9,
        /// <summary>
        /// Word document: mimetype=application/msword
        /// </summary>
        Word = 3,
        /// <summary>
        /// No type set yet.
        /// </summary>
        None = -1,
        /// <summary>
        /// A type the reader does not know.
        /// </summary>
        Unknown = 11
    }

    /// <summary>
    /// Values combine bit flags, for example TopLeft 0x24 = Top 0x20 | Left 0x04. The low bits
    /// (0x01, 0x02, 0x04, 0x10) are shared by the outside and inside positions.
    /// </summary>
    public enum ProcessMapTextInfoLocation
    {
        None = 0,
        Bottom  = 0x80,
        BottomLeft  = 0x84,
        BottomRight  = 0x90,
	    Center = 0x8,
        Middle  = 0x40,
        MiddleLeft  = 0x44,
        MiddleRight  = 0x50,
        
        Top  = 0x20,
        TopLeft  = 0x24,
        TopRight  = 0x30,

        Right = 0x10,

        /// <summary>
        /// AboveRight 0x11 = Above 0x01 | Right 0x10. BelowRight 0x12 = Below 0x02 | Right 0x10.
        /// </summary>
        AboveRight = 0x11,
        Below  = 0x2,
        BelowLeft  = 0x6,
        BelowRight  =0x12,
        Left = 0x04,
        AboveLeft = 0x5,
        Above = 0x01

    }
}
