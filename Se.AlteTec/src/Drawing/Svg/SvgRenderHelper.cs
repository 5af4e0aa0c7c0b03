/*
 * Carries rendering settings: horizontal, vertical and proportional scale factors that start at 1,
 * a rotation, default background and text colors whose brushes are built on demand, and a table of
 * user states parsed from a string.
 */
using System.Drawing;

namespace Se.AlteTec.Drawing.Svg {
#region SvgRenderHelper class
	/// <summary>
	/// An object used as renderingposition object for a object that goes into the SvgRenderer's svgRender function.
	/// </summary>
	public class SvgRenderHelper {
		private Color _defaultBackgroundColor = Color.Empty;
		private Color _defaultTextColor = Color.Empty;

		private Brush _defaultBackgroundBrush = null;
		private Brush _defaultTextBrush = null;

		public float ScaleX = 1;
		public float ScaleY = 1;
		public float ProportionalScale = 1;
		public float Rotation;
		private HashtableString _userStates = new HashtableString();


		public SvgRenderHelper() {
		}
		
		public Color DefaultBackgroundColor {
			get { return _defaultBackgroundColor; }
			// Changing the color drops the cached brush, so the next DefaultBackgroundBrush read
			// builds one in the new color; setting the same color keeps the existing brush.
			set {
				if(_defaultBackgroundColor != value) {
					_defaultBackgroundColor = value;
					_defaultBackgroundBrush = null;
				}
			}
		}

		public Brush DefaultBackgroundBrush {
			get {
				// Returns null while the color is Color.Empty; otherwise the SolidBrush is built
				// once and reused until the color changes.
				if(_defaultBackgroundBrush == null && DefaultBackgroundColor != Color.Empty) {
					_defaultBackgroundBrush = new SolidBrush(DefaultBackgroundColor); 
				}
				return _defaultBackgroundBrush;
			}
		}

		public Color DefaultTextColor {
			get { return _defaultTextColor; }
			set {
				if(_defaultTextColor != value) {
					_defaultTextColor = value;
					_defaultTextBrush = null;
				}
			}
		}

		public Brush DefaultTextBrush {
			get {
				if(_defaultTextBrush == null && DefaultTextColor != Color.Empty) {
					_defaultTextBrush = new SolidBrush(DefaultTextColor); 
				}
				return _defaultTextBrush;
			}
		}

		public void SetUserState(string stateString) {
			// Replaces the whole table with one freshly parsed from the string instead of merging
			// into the earlier states.
			_userStates = HashtableString.Parse(stateString, null, ",");
		}

		public HashtableString UserStates {
			get { return _userStates; }
		}
	}
#endregion
}
