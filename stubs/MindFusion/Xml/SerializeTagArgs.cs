// Stand-in for the MindFusion diagram component (old FlowChart API): arguments of the XML writer's SerializeTag and the reader's DeserializeTag events.
namespace MindFusion.Diagramming.Xml {
    using System;

    public delegate void SerializeTagEvent(object sender, SerializeTagArgs e);

    public class SerializeTagArgs : EventArgs {
        public SerializeTagArgs(object obj, object tag, string representation) {
            Object = obj;
            Tag = tag;
            Representation = representation;
        }

        /// <summary>The box, table, arrow or group whose tag is written or read.</summary>
        public object Object { get; private set; }

        /// <summary>The tag being written; null when reading.</summary>
        public object Tag { get; private set; }

        /// <summary>The text stored for the tag. A SerializeTag handler sets it; a DeserializeTag handler reads it.</summary>
        public string Representation { get; set; }
    }
}
