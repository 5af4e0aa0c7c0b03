/*
 * Carries a message string, an integer level, an end-of-message flag and an optional argument as
 * event data. Every constructor chains down to the four-argument one, filling in defaults of level
 * 0, endOfMessage true and argument null. The MessageImportance overloads cast the enum to int, so
 * the level is always stored as a plain number. EqualsImportance and IsOfImportance then compare
 * that number against an enum value.
 */
namespace Se.AlteTec.Event {
    public class MessageEventArgs : System.EventArgs {
        private string _message;
        private int _level;
        private bool _endOfMessage = true;
        private object _argument;

        public string Message {
            get { return _message; }
            set { _message = value; }
        }
        public int Level {
            get { return _level; }
            set { _level = value; }
        }
        public bool EndOfMessage {
            get { return _endOfMessage; }
            set { _endOfMessage = value; }
        }
        public object Argument {
            get { return _argument; }
            set { _argument = value; }
        }

        public MessageEventArgs(string message)
            : this(message, 0) { }
        public MessageEventArgs(string message, int level)
            : this(message, level, true) { }
        public MessageEventArgs(string message, MessageImportance level)
            : this(message, (int)level) { }

        public MessageEventArgs(string message, bool endOfMessage)
            : this(message, 0, endOfMessage) { }
        public MessageEventArgs(string message, MessageImportance level, bool endOfMessage)
            : this(message, (int)level, endOfMessage) { }

        public MessageEventArgs(string message, int level, bool endOfMessage) : this(message, level, endOfMessage, null) {}
        public MessageEventArgs(string message, MessageImportance level, bool endOfMessage, object argument) : this(message, (int)level, endOfMessage, argument) { }
        public MessageEventArgs(string message, int level, bool endOfMessage, object argument)
            : base() {
            _message = message;
            _level = level;
            _endOfMessage = endOfMessage;
            _argument = argument;
        }


        public bool EqualsImportance(MessageImportance level) {
            return (int)level == this.Level;
        }

        public bool IsOfImportance(MessageImportance level) {
            // Threshold test rather than equality. With Level 3, an importance whose int value is
            // 3 or lower returns true, and one valued 4 returns false.
            return this.Level >= (int)level;
        }

    }
}
