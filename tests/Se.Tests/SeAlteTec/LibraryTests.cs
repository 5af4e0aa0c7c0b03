/*
 * Tests the Se.AlteTec library with one class per area. The areas are SVG loading, path building
 * and saving; the string tokenizer with nested groups; the equation solver; colour, font and image
 * helpers; string conversion, key-value strings and bind expressions; object cloning and
 * comparison; a data reader wrapper; two WinForms controls; and license checks. Each fact builds
 * its input inline. Facts that change the thread culture or write a temp file put the culture back
 * or delete the file in finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Se.AlteTec;
using Se.AlteTec.Data;
using Se.AlteTec.Drawing;
using Se.AlteTec.Drawing.Svg;
using Se.AlteTec.Drawing.Svg.Elements;
using Se.AlteTec.License;
using Se.AlteTec.License.RestrictionTypes;
using Se.AlteTec.Mathematics;
using Se.AlteTec.Mathematics.Algebra;
using Se.AlteTec.Reflection;
using Se.AlteTec.Text;
using Se.AlteTec.Windows.Forms;
using Se.AlteTec.Windows.Forms.Design;
using Xunit;

namespace Se.Tests.SeAlteTec
{
    public class SvgTests
    {
        /// <summary>
        /// A 100 by 50 rectangle shifted half a unit right, with its fill and frame colours given
        /// in the style attribute.
        /// </summary>
        const string Symbol =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:pm=\"http://www.beldavia.se/2005/processMap\" version=\"2\" width=\"100\" height=\"50\">" +
            "<rect id=\"r\" x=\"0.5\" y=\"0\" width=\"100\" height=\"50\" style=\"fill:#FFCC00;frame:RGB(0,0,255)\"/></svg>";

        [Fact]
        public void LoadsRendersAndMeasuresASymbol()
        {
            SvgDocument svg = SvgDocument.GetFromXml(Symbol);

            // For a rect reaching x 100.5 and y 50, the view port is expected as 101 by 51.
            Assert.Equal(new SizeF(101, 51), svg.ViewPort);
            Assert.NotNull(svg.GetElementById("r"));
            // Fill and frame colours read from the rect's style become the document's default
            // background and frame colours.
            Assert.Equal(Color.FromArgb(255, 204, 0).ToArgb(), svg.GetDefaultBackgroundColor().ToArgb());
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), svg.GetDefaultFrameColor().ToArgb());
            // The path points must reach the rect's far corner, x 100.5 and y 50, within one
            // decimal.
            PointF[] points = svg.PathPoints;
            Assert.Equal(100.5f, points.Max(p => p.X), 1);
            Assert.Equal(50f, points.Max(p => p.Y), 1);

            using (Bitmap bmp = new Bitmap(120, 60))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // Rendering at the origin fills the middle of the rect. The pixel at x 101 lies
                // just past the rect's right edge at 100.5, so it must stay white.
                svg.Render(g, new PointF(0, 0));
                Assert.Equal(Color.FromArgb(255, 204, 0).ToArgb(), bmp.GetPixel(50, 25).ToArgb());
                // no debug frame is drawn around the view port
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(101, 30).ToArgb());
            }
        }

        [Fact]
        public void AnExplicitMoveAfterALineStartsANewFigure()
        {
            SvgDocument svg = SvgDocument.GetFromXml(
                "<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"2\" width=\"40\" height=\"40\">" +
                "<path d=\"M 0 0 H 10 M 20 20 L 30 30\" style=\"stroke:#000000\"/></svg>");
            System.Drawing.Drawing2D.GraphicsPath path = svg[0].GetGraphicsPath();
            // In GDI+ path types, 0 marks the start of a figure, so two starts mean the second M
            // opened a new figure after the H line.
            Assert.Equal(2, path.PathTypes.Count(t => t == 0));
        }

        [Fact]
        public void PathCurvesArcsAndClosesFollowTheSvgRules()
        {
            // Wraps a path string in a one-path SVG and returns its GDI+ points: bezier control
            // points appear as points, so a cubic adds three after its start.
            Func<string, PointF[]> points = d => SvgDocument.GetFromXml(
                "<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"2\" width=\"200\" height=\"100\">" +
                "<path d=\"" + d + "\" style=\"stroke:#000000\"/></svg>")[0].GetGraphicsPath().PathPoints;
            Action<float, float, PointF> near = (x, y, p) => Assert.True(Math.Abs(p.X - x) < 0.1 && Math.Abs(p.Y - y) < 0.1, p.ToString());

            // A quadratic curve is the cubic with its controls two thirds of the way to the quadratic
            // control; a smooth one after a relative curve reflects that control.
            PointF[] curves = points("M 0 0 q 50 100 100 0 t 100 0");
            // Quadratic from (0,0) with control (50,100) to (100,0): the first cubic control is
            // (0,0) + 2/3 of (50,100), giving (33.33, 66.67).
            near(33.33f, 66.67f, curves[1]);
            // The relative q reaches (100,0) with control (50,100), and t reflects that control to
            // (150,-100). The next cubic's first control is (100,0) + 2/3 of (50,-100), giving
            // (133.33, -66.67).
            near(133.33f, -66.67f, curves[4]);
            // An arc on an ellipse starts and ends at its end points.
            PointF[] arc = points("M 160 90 A 100 50 0 0 1 40 90");
            near(160, 90, arc[0]);
            near(40, 90, arc[arc.Length - 1]);
            // After a close, a relative line starts at the figure's start.
            PointF[] closed = points("M 10 10 L 20 10 L 20 20 Z l 5 5");
            // Z moves the current point back to the figure start (10, 10), so the relative l 5 5
            // ends at (15, 15).
            near(15, 15, closed[closed.Length - 1]);
        }

        [Fact]
        public void ACircleWithADecimalCentreRendersInADecimalCommaCulture()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // The decimal separator in de-DE is a comma; the bounds must still be x = 20.5 -
                // 10 = 10.5 and width and height = 2 * 10 = 20.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                SvgCircle circle = new SvgCircle { CenterX = 20.5f, CenterY = 20, Radius = 10 };
                RectangleF bounds = circle.GetGraphicsPath().GetBounds();
                Assert.Equal(10.5f, bounds.X, 2);
                Assert.Equal(20f, bounds.Width, 2);
                Assert.Equal(20f, bounds.Height, 2);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ASavedDocumentKeepsItsShapes()
        {
            string file = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(file, Symbol.Replace("</svg>",
                    "<polyline points=\"0,0,10,0,10,10\" style=\"stroke:#000000\"/><path d=\"M 0 0 L 5 5\"/></svg>"));
                // Called without a path, SaveToXmlFile writes back to the file the document was
                // read from, and the next load reads that saved text.
                SvgDocument.GetFromXmlFile(file).SaveToXmlFile();
                SvgDocument saved = SvgDocument.GetFromXmlFile(file);

                // Element types and their order must survive the save, including a path written
                // without a style.
                Assert.Equal(new[] { "SvgRect", "SvgPolyline", "SvgPath" }, saved.InnerList.Cast<object>().Select(e => e.GetType().Name).ToArray());
                // The rect keeps its half-unit x offset after the round trip.
                Assert.Equal(new RectangleF(0.5f, 0, 100, 50), ((SvgRect)saved[0]).GetGraphicsPath().GetBounds());
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }
    }

    public class TokenizerTests
    {
        [Fact]
        public void TokenizesAConditionWithNestedGroups()
        {
            StringTokenizer tokenizer = new StringTokenizer("a = 1 AND (b < 2 || c >= 3)");
            // Delimiters are regex patterns for & or &&, the word AND, | or ||, and the word OR.
            tokenizer.Delimiters = new string[] { @"&{1,2}", @"\bAND\b", @"\|{1,2}", @"\bOR\b" };
            tokenizer.TreatDelimitersAsRegularExpressions = true;
            // Parentheses form nested groups; the second grouping token is a regex for a
            // comparison with three captures.
            tokenizer.GroupingTokens.Add(new GroupToken("(", ")", true));
            tokenizer.GroupingTokens.Add(new GroupToken(@"(\w+)\s*(=|<|>=)\s*(\d+)", false) { IgnoreTagMatchesInExpression = true });

            // At top level the comparison a = 1 and the bracketed part are two groups; the
            // delimiter after group 0 is AND and there is none after group 1.
            Assert.Equal(2, tokenizer.Groups.Count);
            Assert.Equal("AND", tokenizer[0, true].Trim());
            Assert.Null(tokenizer[1, true]);
            TokenizerGroupToken inner = tokenizer.Groups[1];
            // The bracketed group holds two comparisons joined by ||, and the match of the second
            // keeps its name, operator and number as captures.
            Assert.Equal(2, inner.Groups.Count);
            Assert.Equal("||", inner[0, true].Trim());
            Assert.Equal(new[] { "b < 2", "c >= 3" }, inner.Split().Select(s => s.Trim()).ToArray());
            GroupCollection predicate = inner.Groups[1].MatchGroups;
            Assert.Equal(new[] { "c", ">=", "3" }, new[] { predicate[1].Value, predicate[2].Value, predicate[3].Value });
        }

        [Fact]
        public void SearchesAroundGroups()
        {
            StringTokenizer tokenizer = new StringTokenizer("x(ax),x");
            tokenizer.GroupingTokens.Add("(", ")");
            // In x(ax),x, searching skips text inside the parentheses. Searching for x from 1
            // finds index 6, not 3. The closing bracket is found at 4 and the comma at 5.
            Assert.Equal(6, tokenizer.IndexOf("x", 1));
            Assert.Equal(4, tokenizer.IndexOf(")"));
            Assert.Equal(5, tokenizer.IndexOf(",", false));
            // Within the group, IndexOf returns the position in the whole string, 3, and the
            // group's first token starts at 2.
            Assert.Equal(3, tokenizer.Groups[0].IndexOf("x"));
            Assert.Equal(2, tokenizer.Groups[0].GetIndexOfToken(0));
            // A clone of a tokenizer over a,b still counts two parts.
            Assert.Equal(2, ((StringTokenizer)new StringTokenizer("a,b").Clone()).Count);
        }
    }

    public class AlgebraTests
    {
        [Fact]
        public void SolvesForEitherSide()
        {
            // With sx = 1, w = 1 * 80 + 10 = 90; solving the other way with w = 170 gives sx =
            // (170 - 10) / 80 = 2.
            Equation eq = new EquationExpression("sx*80+10").Equals("w");
            eq["sx"] = 1;
            Assert.Equal(90, eq.Solve("w"), 3);

            eq = new EquationExpression("sx*80+10").Equals("w");
            eq["w"] = 170;
            Assert.Equal(2, eq.Solve("sx"), 3);

            Assert.Equal(10, Equation.Parse("x-4 = 6").Solve("x"), 3);
            // Parse accepts a variable on both sides: 3x - 4 = 2x + 6 reduces to x = 10.
            Assert.Equal(10, Equation.Parse("3*x-4 = 2*x+6").Solve("x"), 3);
        }

        [Fact]
        public void DividesAndRefusesDivisionByZero()
        {
            Equation eq = new EquationExpression("sx/4+1").Equals("w");
            eq["w"] = 3;
            // sx / 4 + 1 = 3 gives sx = (3 - 1) * 4 = 8.
            Assert.Equal(8, eq.Solve("sx"), 3);

            Equation byZero = new EquationExpression("sx/0").Equals("w");
            byZero["sx"] = 1;
            // Solving w = sx / 0 must throw DivideByZeroException, not return an infinity.
            Assert.Throws<DivideByZeroException>(() => byZero.Solve("w"));
        }

        [Fact]
        public void ReadsNegatedGroupsDecimalCommasAndFractions()
        {
            // -(x + 1) = 3 gives x = -4, and the comma decimal in 1,5 reads as 1.5, so x = 3 / 1.5
            // = 2.
            Assert.Equal(-4, Equation.Parse("-(x+1)=3").Solve("x"), 3);
            Assert.Equal(2, Equation.Parse("x*1,5=3").Solve("x"), 3);
            // Flooring 0.29 to two places must give 0.29 itself, though in doubles 0.29 * 100 is
            // slightly below 29.
            Assert.Equal(0.29, MathUtil.Floor(0.29, 2));

            EquationVariable x = new EquationVariable("x");
            EquationVariableFactor half = new EquationVariableFactor(EquationIntegerValue.One, new EquationIntegerValue(2), x);
            // A factor with nominator 1, denominator 2 and variable x prints as 1/2*x.
            Assert.Equal("1/2*x", half.ToString());
            EquationVariableFactor sum = new EquationVariableFactor(new EquationValue(1.5), new EquationIntegerValue(2), x);
            // Adding x/3 to 1.5x/2 must give a factor worth 1.5/2 + 1/3, about 1.0833, whatever
            // form the fraction takes.
            sum.Add(new EquationVariableFactor(EquationIntegerValue.One, new EquationIntegerValue(3), x));
            Assert.Equal(1.5 / 2 + 1.0 / 3, sum.Nominator.Value / sum.Denominator.Value, 6);
        }

        [Fact]
        public void SimplifyingLeavesTheOperandsAsTheyWere()
        {
            EquationVariable x = new EquationVariable("x");
            IEquationItem twice = new Se.AlteTec.Mathematics.Algebra.Operators.AdditionOperator(new EquationVariableFactor(x), new EquationVariableFactor(x));
            IEquationItem once = new Se.AlteTec.Mathematics.Algebra.Operators.SubstractionOperator(new EquationVariableFactor(new EquationIntegerValue(2), x), new EquationVariableFactor(x));
            // Each expression is simplified twice. The second pass must print the same text, so
            // Simplify must not change the factors it was built from.
            Assert.Equal(("2*x", "x"), (twice.Simplify(false).ToString(), once.Simplify(false).ToString()));
            Assert.Equal(("2*x", "x"), (twice.Simplify(false).ToString(), once.Simplify(false).ToString()));
        }
    }

    public class DrawingTests
    {
        [Fact]
        public void ParsesColoursFontsAndFormats()
        {
            // Hex and RGB(r,g,b) forms give the same opaque colour as Color.FromArgb.
            Assert.Equal(Color.FromArgb(0xEE, 0xEE, 0xCC).ToArgb(), ImageUtil.ParseColor("#EEEECC").ToArgb());
            Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), ImageUtil.ParseColor("RGB(1,2,3)").ToArgb());
            Color translucent = Color.FromArgb(128, 255, 0, 0);
            // A colour with alpha 128 must come back equal after writing it as an ARGB string.
            Assert.Equal(translucent, ImageUtil.ParseColor(ImageUtil.ColorToArgbString(translucent)));
            // A component above 255 makes ParseColor return Color.Empty instead of throwing.
            Assert.Equal(Color.Empty, ImageUtil.ParseColor("RGB(300,0,0)"));
            // A comma-separated list may mix colour names and RGB forms.
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.FromArgb(0, 0, 255).ToArgb() },
                ImageUtil.ParseColors("Red, RGB(0,0,255)").Select(c => c.ToArgb()).ToArray());
            // An unknown word is left over, not taken as a transparent colour; SVG "none" still is one.
            Assert.Equal(Color.Red.ToArgb(), ((SolidBrush)ImageUtil.ParseBrush("Red foo")).Color.ToArgb());
            Assert.NotEqual(Color.Empty, ImageUtil.ParseColor("none"));

            // The font text lists family, size and then each style flag to combine.
            Font font = FontUtil.ParseFont("Arial,12,Bold,Italic");
            Assert.Equal(12f, font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
            // Of the two values, the first sets Alignment.
            Assert.Equal(StringAlignment.Far, FontUtil.ParseStringFormat("far,center").Alignment);

            // CSS-like style pairs give a bold font; underline is off because no decoration was
            // given.
            HashtableString styles = HashtableString.Parse("font-family:Arial;font-size:9;font-weight:bold", ":", ";");
            Font styled = FontUtil.ParseFont(styles, SystemFonts.DefaultFont);
            Assert.True(styled.Bold);
            Assert.False(styled.Underline);
        }

        [Fact]
        public void ResizesKeepingProportions()
        {
            using (Bitmap bmp = new Bitmap(200, 100))
            {
                // A 200 by 100 bitmap fitted into 50 by 50 with proportions kept scales by 0.25 to
                // 50 by 25.
                Image resized = ImageUtil.ResizeImage(bmp, 50, 50, true);
                Assert.Equal(new Size(50, 25), resized.Size);
            }
        }
    }

    public class StringTests
    {
        [Fact]
        public void ConvertsStrings()
        {
            Assert.Equal(12, StringUtil.ToInt32("12"));
            // Text that does not parse, and empty text, give the supplied default.
            Assert.Equal(7, StringUtil.ToInt32("x", 7));
            Assert.Equal(1.5f, StringUtil.ToFloat("1.5", 0));
            Assert.Equal(-1, StringUtil.ToInt("", -1));
        }

        [Fact]
        public void ParsesAndWritesKeyValueStrings()
        {
            HashtableString ht = HashtableString.Parse("A:1;b:2", ":", ";");
            // Keys are matched without regard to case, and the two-argument indexer gives its
            // default for a missing key.
            Assert.Equal("1", ht["a"]);
            Assert.Equal("none", ht["c", "none"]);

            ParameterString ps = new ParameterString("name=a%20b&x=1");
            // The value is URL-decoded, so %20 reads as a space.
            Assert.Equal("a b", ps["name"]);
            ps["q"] = "c&d";
            // An ampersand in a value is written as %26, so parsing the written string gives the
            // value back.
            Assert.Contains("q=c%26d", ps.ToString());
            Assert.Equal("c&d", new ParameterString(ps.ToString())["q"]);
        }

        [Fact]
        public void EvaluatesBindExpressions()
        {
            // A bind tag is replaced by the member it names on the data object, here the string's
            // Length of 3.
            Assert.Equal("Length: 3", BindEvaluator.Eval("Length: <%#Length%>", "abc"));
            HashtableString data = HashtableString.Parse("name:Anna", ":", ";");
            // Container.DataItem with a quoted key reads that key from the HashtableString.
            Assert.Equal("Hi Anna", BindEvaluator.Eval("Hi <%#Container.DataItem[\"name\"]%>", data));
            // An unknown member is written as text containing "not found" instead of throwing.
            Assert.Contains("not found", BindEvaluator.Eval("<%#Missing%>", "abc"));
            // GetValue calls a method, follows a chain into a property and returns the typed
            // value; on a HashtableString a bare name reads that key.
            Assert.Equal("ABC", BindEvaluator.GetValue("ToUpper()", "abc"));
            Assert.Equal(3, BindEvaluator.GetValue("ToUpper().Length", "abc"));
            Assert.Equal("Anna", BindEvaluator.GetValue("name", data));
        }

        [Fact]
        public void SplitsOnDelimitersTakenAsTheyAre()
        {
            // Delimiters are matched as literal text, so the dot and the bar split the string and
            // the bracket in c(d stays.
            Assert.Equal(new[] { "a", "b", "c(d" }, StringUtil.Split("a.b|c(d", new[] { ".", "|" }));
        }

        [Fact]
        public void FindsTextBetweenDelimiters()
        {
            string found;
            // With a newline after the start mark, the marked block is cut out and found is x
            // without the newline. With both marks on one line, the text comes back whole and
            // found is empty.
            Assert.Equal("AB", StringUtil.FindText("A[s]" + Environment.NewLine + "x[e]B", "[s]", "[e]", true, out found));
            Assert.Equal("x", found);
            Assert.Equal("A[s]x[e]B", StringUtil.FindText("A[s]x[e]B", "[s]", "[e]", true, out found));
            Assert.Equal("", found);
        }
    }

    public class CloneTests
    {
        [Fact]
        public void ClonesAndComparesObjectGraphs()
        {
            object one = Tuple.Create(1);
            // Cloning an array of two equal tuples gives two separate copies.
            object[] copy = (object[])CloneUtil.Clone(new object[] { Tuple.Create(1), Tuple.Create(1) });
            Assert.NotSame(copy[0], copy[1]);
            // IsEqual compares contents, so separate tuples holding 1 count as equal, while a
            // tuple holding 2 does not.
            Assert.True(CloneUtil.IsEqual(new object[] { one, one }, new object[] { one, one }));
            Assert.True(CloneUtil.IsEqual(Tuple.Create(one, one), Tuple.Create((object)Tuple.Create(1), (object)Tuple.Create(1))));
            Assert.False(CloneUtil.IsEqual(Tuple.Create(one, one), Tuple.Create((object)Tuple.Create(1), (object)Tuple.Create(2))));
        }
    }

    public class SqlUtilTests
    {
        [Fact]
        public void ReadsThroughADataReader()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("When", typeof(DateTime));
            table.Rows.Add("a", 3, DBNull.Value);
            table.Rows.Add("b", 4, new DateTime(2020, 1, 2));

            // Wraps a reader over two rows and reads columns by name; DBNull in When gives a
            // nullable without value.
            SqlUtil reader = new SqlUtil(table.CreateDataReader());
            Assert.True(reader.Read());
            Assert.Equal("a", reader.GetString("Name"));
            Assert.Equal(3, reader.GetInt32("Count"));
            Assert.False(reader.GetNullableDateTime("When").HasValue);
            Assert.True(reader.Read());
            Assert.Equal(new DateTime(2020, 1, 2), reader.GetNullableDateTime("When").Value);
            Assert.False(reader.Read());
        }
    }

    public class WindowsFormsTests
    {
        [Fact]
        public void ColorPickerWellRaisesColorSelected()
        {
            using (Form form = new Form())
            using (ColorPickerWell well = new ColorPickerWell())
            {
                form.Controls.Add(well);
                // The form is shown and the well refreshed before its bucket child controls are
                // searched.
                form.Show();
                well.Visible = true;
                well.Refresh();
                Color selected = Color.Empty;
                well.ColorSelected += (s, e) => selected = well.SelectedColor;
                // Finds the bucket showing the fourth default colour by walking all nested child
                // controls.
                ColorPickerWellBucket bucket = AllControls(well).OfType<ColorPickerWellBucket>().First(b => b.Color == ColorPickerWell.DefaultColors[3]);

                // OnClick is protected on Control, so it is called by reflection to click the
                // bucket.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bucket, new object[] { EventArgs.Empty });

                Assert.Equal(ColorPickerWell.DefaultColors[3], selected);
                // A new palette pushes the selected colour's new bucket.
                well.AvailableColors = ColorPickerWell.DefaultColors.Take(8).ToArray();
                Assert.Single(AllControls(well).OfType<ColorPickerWellBucket>().Where(b => b.Pushed && b.Color == selected));
            }
        }

        [Fact]
        public void PropertyGridEditorOpensItsForm()
        {
            object shown = null;
            // The dialog's message loop goes idle once the form is up.
            EventHandler idle = (s, e) =>
            {
                PropertyGridEditorForm form = Application.OpenForms.OfType<PropertyGridEditorForm>().FirstOrDefault(f => f.Visible);
                // Only the first visible editor form is read and closed; once shown is set, later
                // idle events do nothing.
                if (form != null && shown == null) { shown = form.Value; form.Close(); }
            };
            Application.Idle += idle;
            Font value = SystemFonts.DefaultFont;

            // EditValue opens the editor form through EditorService.ShowDialog, which blocks until
            // the idle handler closes it. The value passed in must come back unchanged.
            object result = new PropertyGridEditor().EditValue(null, new EditorService(), value);
            // The handler is removed so it does not fire during later tests on this thread.
            Application.Idle -= idle;

            Assert.Same(value, result);
            Assert.Same(value, shown);
        }

        class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            /// <summary>
            /// Returns itself for any requested service, so the editor gets this object as its
            /// IWindowsFormsEditorService.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
        }

        /// <summary>
        /// Yields each child and then its children, depth first, so nested buckets are found too.
        /// </summary>
        static IEnumerable AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c)) yield return child;
            }
        }
    }

    public class LicenseTests
    {
        [Fact]
        public void RefusesWithoutAValidLicense()
        {
            // Validating ProcessMap with no license information must throw, with a message saying
            // the information is missing.
            LicenseException validate = Assert.Throws<LicenseException>(() => LicenseRuntime.ValidateLicense("ProcessMap"));
            Assert.Contains("missing license information", validate.Message);
            Assert.Throws<LicenseException>(() => LicenseRuntime.GetLicenseData(null));
        }

        [Fact]
        public void RestrictionsRefuseOutsideTheirTerms()
        {
            // A restriction valid until a day ago must fail validation with a message saying it
            // expired.
            ValidationException expired = Assert.Throws<ValidationException>(() => new ValidToRestriction(DateTime.Now.AddDays(-1)).Validate());
            Assert.Contains("expired", expired.Message);
        }
    }
}
