/*
 * Walks one chain of binary operators that share the base operator's precedence level, left to
 * right, returning operands and operators in turn; an operand of another level, or any item that
 * is not an operator, is returned whole. Operators is a stack holding the path from the base
 * operator to the current position, and _alternateList is a parallel stack of flags that
 * IsAlternate reports. Once MoveNext has returned false at the end, it throws until Reset is
 * called.
 */
using System.Collections;

 
namespace Se.AlteTec.Mathematics.Algebra.Operators
{
    /// <summary>
    /// Enumerator for going through the operators in operator precedence order
    /// </summary>
    public class OperatorEnumerator : IEnumerator
    {
        private BinaryOperator BaseOperator;
        private BinaryOperatorList Operators;
        private int PrecedenceLevel;
        private bool _isOperator;
        private IEquationItem _currentItem;
        private BooleanList _alternateList;

        public bool IsOperator
        {
            get
            {
                return _isOperator;
            }
        }


        public object Current
        {
            get
            {
                return _currentItem;
            }
        }


        /// <summary>
        /// A flag flips when an alternate operator is passed and is restored when its level is
        /// popped. With two alternate operators of one level, (a op b) op c reports F, T, T for a,
        /// b, c, and a op (b op c) reports F, T, F.
        /// </summary>
        public bool IsAlternate
        {
            get
            {
                return _alternateList.LastItem;
            }
        }


        public OperatorEnumerator(BinaryOperator baseOperator)
        {
            BaseOperator = baseOperator;
            PrecedenceLevel = BaseOperator.PrecedenceLevel;
            Reset();
        }

        /// <summary>
        /// Reset leaves _currentItem as it is. MoveNext starts from the leftmost operand only when
        /// that is null, as after construction or after the walk has ended.
        /// </summary>
        public void Reset()
        {
            this.Operators = new BinaryOperatorList();
            this.Operators.Add(BaseOperator);
            _alternateList = new BooleanList();
            _alternateList.Add(false);
        }

        public bool MoveNext()
        {
            if (this.Operators.Count == 0)
                throw new EquationException("Enumerator has passed the end of the list. Call Reset before traversing again");

            _isOperator = false;
            if (_currentItem == null)
            {

                // Descend through same-level left operands, pushing each operator together with a
                // copy of the current flag.
                BinaryOperator op = this.Operators.LastItem;
                _currentItem = op.LeftItem;

                while (_currentItem is BinaryOperator)
                {
                    op = _currentItem as BinaryOperator;
                    if (op.PrecedenceLevel != PrecedenceLevel)
                        break;
                    this.Operators.Add(op);
                    this._alternateList.Add(this._alternateList.LastItem);
                    _currentItem = op.LeftItem;
                }

                return true;
            }
            if (_currentItem == this.Operators.LastItem.LeftItem)
            {
                _currentItem = this.Operators.LastItem;
                _isOperator = true;
                if (this.Operators.LastItem.IsAlternate)
                    this._alternateList.LastItem = !this._alternateList.LastItem;

                return true;
            }
            if (_currentItem == this.Operators.LastItem)
            {
                _currentItem = this.Operators.LastItem.RightItem;
                while (_currentItem is BinaryOperator)
                {
                    BinaryOperator op = _currentItem as BinaryOperator;
                    if (op.PrecedenceLevel != PrecedenceLevel)
                        break;
                    this.Operators.Add(op);
                    this._alternateList.Add(this._alternateList.LastItem);
                    _currentItem = op.LeftItem;
                }

                return true;
            }

            if (_currentItem == this.Operators.LastItem.RightItem)
            {
                // Pop while the finished subtree was a right operand; the first ancestor whose
                // left operand it was is the next item, and an empty stack ends the walk.
                BinaryOperator op;
                do
                {
                    op = this.Operators.Pop();
                    _alternateList.Pop();
                    if (this.Operators.Count == 0)
                    {
                        _currentItem = null;
                        return false;
                    }
                }
                while (op != this.Operators.LastItem.LeftItem);

                _currentItem = this.Operators.LastItem;
                if (this.Operators.LastItem.IsAlternate)
                    this._alternateList.LastItem = !this._alternateList.LastItem;
                return true;
            }

            return false;
        }


    }
}
