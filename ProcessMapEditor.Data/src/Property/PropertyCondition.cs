/*
 * Parses condition text into a tree of PropertyCondition objects that can each be evaluated. Parse
 * sets up a tokenizer that splits the text at AND/OR delimiters and recognises three kinds of
 * groups: parenthesised sub-expressions, comparisons between symbol variables or numbers, and the
 * IsPropertySet method call. ParseGroupTokenizerToken folds the groups left to right into binary
 * nodes. GetConditionFromToken turns each group into a predicate or a method condition, or, for
 * parentheses, recurses back into the folding step.
 */
using System;
using System.Text.RegularExpressions;
using Se.AlteTec.Text;


namespace ProcessMapEditor.Data.Property
{
    public abstract class PropertyCondition
    {

        #region Constants
        private const string PropertyValueRex = @"(?:Symbol\.(?:ID|links\.count|links)|\d+)";
        private const string PropertyMethodsRex = @"Symbol.Links.IsPropertySet";
        #endregion


        #region Abstract Methods
        public abstract bool Evaluate();
        #endregion

        #region Static Methoda

        

        public static PropertyCondition Parse(string condition)
        {
            try
            {
                StringTokenizer tokenizer = new StringTokenizer(condition);
                // Delimiters are regular expressions matched ignoring case: one or two ampersands,
                // one or two pipes, or the whole words AND and OR.
                tokenizer.Delimiters = new string[] { @"&{1,2}", @"\bAND\b", @"\|{1,2}", @"\bOR\b" };
                tokenizer.TreatDelimitersAsRegularExpressions = true;
                tokenizer.DelimiterOptions = RegexOptions.IgnoreCase;
                // Registers the three group kinds that GetConditionFromToken later tells apart by
                // reference.
                tokenizer.GroupingTokens.Add(parentesisCondtion);
                tokenizer.GroupingTokens.Add(predicateCondition);
                tokenizer.GroupingTokens.Add(methodCondition);

                // Any failure while tokenizing or building the tree is rethrown as
                // NotSupportedException carrying the original condition text.
                return ParseGroupTokenizerToken(tokenizer);
            }
            catch (Exception ex)
            {
                throw new NotSupportedException("Syntax is not supported. " + condition,ex);
            }

        }

        /// <summary>
        /// Folds groups left to right with no operator precedence: each new group becomes the right
        /// side of a node whose left side is everything so far, so "a AND b OR c" yields (a AND b)
        /// OR c. With no groups the result is null.
        /// </summary>
        private static PropertyCondition ParseGroupTokenizerToken(TokenizerGroupToken token)
        {
            PropertyCondition retverdi = null;

            for (int i = 0; i < token.Groups.Count; i++)
            {
                TokenizerGroupToken groupToken = token.Groups[i];
                PropertyCondition currentPropertyCondition = GetConditionFromToken(groupToken);

                if (i == 0)
                {
                    retverdi = currentPropertyCondition;
                }
                else
                {
                    // Reads the delimiter between group i-1 and group i, trimmed and lower-cased
                    // so "AND", "and" and "&&" all pick the same case.
                    string logicalToken = token[i - 1, true].Trim();
                    bool and;
                    switch (logicalToken.ToLower())
                    {
                        case "&":
                        case "&&":
                        case "and":
                            and = true;
                            break;
                        case "|":
                        case "||":
                        case "or":
                            and = false;
                            break;
                        default:
                            throw new NotSupportedException(string.Format("Delimiter {0} is not supported.", logicalToken));
                    }

                    retverdi = new PropertyConditionNode()
                    {
                        LeftCondition = retverdi,
                        RightCondition = currentPropertyCondition,
                        And = and
                    };
                }
            }

            return retverdi;
        }

        private static PropertyCondition GetConditionFromToken(TokenizerGroupToken token)
        {
            // Groups are identified by reference equality with the static GroupToken instances
            // below.
            if(token.GroupingToken == parentesisCondtion)
            {
                return ParseGroupTokenizerToken(token);
            }
            else if(token.GroupingToken == predicateCondition)
            {

                // Match groups 1 to 3 hold the left operand, the operator and the right operand,
                // e.g. "Symbol.ID >= 3" gives "Symbol.ID", ">=" and "3".
                string leftHandCondition = token.MatchGroups[1].Value;
                string logicalOperator= token.MatchGroups[2].Value;
                string rightHandCondition = token.MatchGroups[3].Value;
                return new PropertyConditionPredicate(leftHandCondition,logicalOperator,rightHandCondition);
            }
            else if (token.GroupingToken == methodCondition)
            {
                // StartToken is the method name; InnerValue still starts with the opening
                // parenthesis, which the next step strips.
                string method = token.StartToken;
                string parameters = token.InnerValue;

                // Remove the Initial "("
                parameters = Regex.Replace(parameters, @"^\s*\(", "");

                return new PropertyConditionMethod(method,parameters);
            }
            
            
            
            
            throw new NotSupportedException("The token "+ token.Value + " is not supported");
        }


        protected PropertyCondition()
        {
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Each operand is Symbol.ID, Symbol.links.count, Symbol.links or a run of digits, matched
        /// ignoring case; both = and == and both != and &lt;&gt; are accepted.
        /// </summary>
        private static readonly GroupToken predicateCondition =
            new GroupToken(@"((?:Symbol\.(?:ID|links\.count|links)|\d+))\s*(=|==|!=|<>|<=|>=|<|>)\s*((?:Symbol\.(?:ID|links\.count|links)|\d+))", false)
            {
                RegexOptions = RegexOptions.IgnoreCase,
                IgnoreTagMatchesInExpression = true
            };

        private static readonly GroupToken methodCondition =
            new GroupToken(@"Symbol.Links.IsPropertySet\s*\(", @"\)", false)
            {
                StartTokenExpression = @"(?<Token>Symbol.Links.IsPropertySet)\s*\(",
                EndTokenExpression = @"\)",
                RegexOptions = RegexOptions.IgnoreCase
            };

        /// <summary>
        /// Plain parentheses delimit nested sub-conditions, which GetConditionFromToken parses
        /// recursively.
        /// </summary>
        private static readonly GroupToken parentesisCondtion 
            = new GroupToken("(", ")", true);

        #endregion




    }
}
