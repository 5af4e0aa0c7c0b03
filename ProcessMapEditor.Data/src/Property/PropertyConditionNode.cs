/*
 * Joins two conditions into one node of a binary tree. Evaluate recurses through both sides,
 * ToString writes the tree back as text, and Equals and GetHashCode compare whole trees by
 * structure.
 */
using System;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// Two conditions joined by AND or OR.
    /// </summary>
    public class PropertyConditionNode : PropertyCondition, IEquatable<PropertyConditionNode>
    {
        #region Properties
        public PropertyCondition LeftCondition { get; set; }
        public PropertyCondition RightCondition { get; set; }
        public bool And { get; set; }
        #endregion

        #region PropertyCondition Members
        public override bool Evaluate()
        {
            // && and || short-circuit, so the right side is evaluated only when the left does not
            // decide the result: with And false and a true left side, RightCondition.Evaluate is
            // never called. A null side that gets evaluated throws.
            return And
                ? LeftCondition.Evaluate() && RightCondition.Evaluate()
                : LeftCondition.Evaluate() || RightCondition.Evaluate();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Parse joins groups left to right, so only a node on the right needs parentheses to
        /// parse back into the same tree.
        /// </summary>
        public override string ToString()
        {
            string right = RightCondition is PropertyConditionNode ? "(" + RightCondition + ")" : RightCondition.ToString();
            return LeftCondition + (And ? " AND " : " OR ") + right;
        }

        public bool Equals(PropertyConditionNode node)
        {
            if (node == null) return false;

            // Sides are compared with object.Equals, so a null side matches only a null side, and
            // otherwise each side's own Equals compares its subtree.
            return And == node.And &&
                object.Equals(LeftCondition, node.LeftCondition) &&
                object.Equals(RightCondition, node.RightCondition);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            return Equals(obj as PropertyConditionNode);
        }

        public override int GetHashCode()
        {
            // Null sides hash as 0, and multiplying by 29 makes the order count, so swapping left
            // and right usually changes the hash.
            int hash = LeftCondition != null ? LeftCondition.GetHashCode() : 0;
            hash = 29 * hash + (RightCondition != null ? RightCondition.GetHashCode() : 0);
            return 29 * hash + And.GetHashCode();
        }
        #endregion
    }
}
