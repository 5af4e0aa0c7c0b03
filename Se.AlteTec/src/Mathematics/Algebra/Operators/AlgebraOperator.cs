namespace Se.AlteTec.Mathematics.Algebra.Operators
{
    #region Classes
    /// <summary>
    /// This class represents an algebraic operator such as addition, division, etc.
    /// </summary>
    public abstract class AlgebraOperator
    {
        #region Members (2)

        /// <summary>
        /// The operator string, e.g. '/' '*' '!'.
        /// </summary>
        private string _operator = null;
        /// <summary>
        /// The precedence level of the operator.
        /// 9 is reserved for <c>NotOperator</c>
        /// 2 is reserved for operators that work on 2
        /// values, such as <c>MultiplyOperator and DivisonOperator</c>
        /// 1 is reserved for operators that work on 2
        /// values with precedence level 2.
        /// </summary>
        private int _precedenceLevel = 0;
        #endregion

        #region Methods (1)

        // Protected Methods (1)

        /// <summary>
        /// The operation of the algebraic operator, e.g. addition, division, etc.
        /// </summary>
        /// <returns>The result of the operation on the operator.</returns>
        protected abstract IEquationItem PerformOperation();
        #endregion

        #region Properties (3)

        /// <summary>
        /// Gets the operator string, e.g. '/' '*' '!'.
        /// </summary>
        public string Operator
        {
            get
            {
                // Set only by the constructor and never changed after that.
                return _operator;
            }
        }

        /// <summary>
        /// Gets the precedence level of the operator.
        /// 8 is reserved for <c>NotOperator</c>
        /// 2 is reserved for operators that work on 2
        /// values, such as <c>MultiplyOperator and DivisonOperator</c>
        /// 1 is reserved for operators that work on 2
        /// values with precedence level 2.
        /// </summary>
        public int PrecedenceLevel
        {
            get
            {
                // A higher number binds more strongly. The levels in these comments describe what
                // subclasses pass in.
                return _precedenceLevel;
            }
        }
        #endregion
        #region Constructors (1)

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="operator">The operator string, e.g. '/' '*' '!'.</param>
        /// <param name="precedenceLevel">The precedence level of the operator.
        /// 9 is reserved for <c>NotOperator</c>
        /// 2 is reserved for operators that work on 2
        /// values, such as <c>MultiplyOperator and DivisonOperator</c>
        /// 1 is reserved for operators that work on 2
        /// values with precedence level 2.
        /// 0 indicates equal operations.
        /// </param>
        protected AlgebraOperator(string @operator, int precedenceLevel)
        {
            // Subclasses decide the operator text and its precedence; this base class does not
            // check them.
            _operator = @operator;
            _precedenceLevel = precedenceLevel;
        }
        #endregion

        /// <summary>
        /// Gets the token of this operator
        /// </summary>
        /// <returns>The operator as a string</returns>
        public override string ToString()
        {
            // Returns the operator text alone, without operands.
            return this.Operator;
        }
    }
    #endregion
}
