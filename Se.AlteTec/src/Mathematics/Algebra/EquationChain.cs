using Se.AlteTec.Mathematics.Algebra.Operators;

namespace Se.AlteTec.Mathematics.Algebra
{
    /// <summary>
    /// Represents a portion of an equation.
    /// </summary>
	public class EquationChain
	{
        #region Members
        /// <summary>
        /// The items and operators are meant to alternate: Items.Count is always Operators.Count or
        /// Operators.Count + 1.
        /// </summary>
        private IEquationItemList _items = new IEquationItemList();
        private EquationOperatorsList _operators = new EquationOperatorsList();
        #endregion

        #region Properties

        internal IEquationItemList Items { get { return _items; } }
        internal EquationOperatorsList Operators { get { return _operators; } }

        #endregion
        #region Constructors (1) 

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public EquationChain()
        {
        }
        #endregion 
        #region Methods (3) 

        // Public Methods (3) 
        /// <summary>
        /// Adds an item to the equation.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(IEquationItem item)
        {
            if (item == null)
                throw new System.ArgumentNullException("item");

            // Items and operators must alternate, and the chain must begin with an item.
            if (Items.Count != Operators.Count)
                throw new EquationException("Can't add another item if no operator is added first");

            Items.Add(item);
        }

        /// <summary>
        /// Adds an operator to the equation.
        /// </summary>
        /// <param name="op">The operator to add.</param>
        /// <remarks>
        /// You can't add operators of type EquationOperators.Equals.
        /// </remarks>
        /// <exception cref="EquationException"></exception>
		public void Add ( EquationOperators op )
		{
            // Equals separates the two sides of an equation, so it has no place inside a chain.
            if (op == EquationOperators.Equals)
                throw new EquationException("Can't add Equals operator to a EquationChain");

            // An operator needs an item before it.
            if (Items.Count != Operators.Count + 1)
                throw new EquationException("Can't add another operator if no item is added first");

            Operators.Add(op);
		}

        /// <summary>
        /// Converts the object to an EquationItem.
        /// The EquationItem holds a result of this EquationChain' values including the operators.
        /// </summary>
        /// <returns>An <see cref="IEquationItem" /> with the same values as this <see cref="EquationChain" />.</returns>
		public IEquationItem ConvertToEquationItem()
		{
			// An empty chain stands for the value zero.
			if(Items.Count == 0)
			{
				return EquationIntegerValue.Zero;
			}
			else if(Items.Count == 1)
			{
				return Items[0];
			}
			else
			{
				// 1. Multiplication and Division
				for(int i = 0; i < Operators.Count; i++)
				{
					// Multiplication and division go first, from left to right, so 2 - 6 / 3 * 2
					// becomes 2 - ((6 / 3) * 2).
					if(Operators[i] == EquationOperators.Multiplication || Operators[i] == EquationOperators.Division)
					{
						// Make new operator
						IEquationItem n1 = Items[i];
                        IEquationItem n2 = Items[i+1];
						if(Operators[i] == EquationOperators.Division)
						{
							Items[i] = new DivisionOperator(n1, n2);
						}
						else
						{
							Items[i] = new MultiplicationOperator(n1, n2);
						}
						// Two items are merged into one node, and i-- checks the same index again
						// after the shift.
						this.Items.RemoveAt(i+1);
						this.Operators.RemoveAt(i);
						i--;
					}
				}
				// 2. Addition or subtraction
				for(int i = 0; i < Operators.Count; i++)
				{
					// In the second pass addition and subtraction are folded left to right, so 8 -
					// 3 + 1 becomes (8 - 3) + 1 = 6.
					if(Operators[i] == EquationOperators.Addition)
					{
						// Make new operator
						IEquationItem n1 = Items[i];
                        IEquationItem n2 = Items[i+1];
						Items[i] = new AdditionOperator(n1, n2);
						this.Items.RemoveAt(i+1);
						this.Operators.RemoveAt(i);
						i--;
					}
					else if(Operators[i] == EquationOperators.Subtraction)
					{
						// Make new operator
						IEquationItem n1 = Items[i];
                        IEquationItem n2 = Items[i+1];
						Items[i] = new SubstractionOperator(n1, n2);
						this.Items.RemoveAt(i+1);
						this.Operators.RemoveAt(i);
						i--;
					}
				}
				// Anything left at this point is an operator that neither pass handles.
				if(Items.Count > 1)
				{
					throw new EquationException("Can't process operator " + Operators[0]);
				}
				return Items[0];
			}
		}
		#endregion 	
	}
}
