using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	/// <summary>
	/// Orders items by ZLayer first, then by ZLayerOrder within the same layer. The shared Ascend
	/// and Descend instances hold no mutable state and can be reused freely.
	/// </summary>
	public class ProcessMapItemByZLayerOrderComparer : IComparer
	{
		public static readonly ProcessMapItemByZLayerOrderComparer
			Descend = new ProcessMapItemByZLayerOrderComparer();

		public static readonly ProcessMapItemByZLayerOrderComparer
			Ascend = new ProcessMapItemByZLayerOrderComparer(true);



        /// <summary>
        /// Constructor. Direction is descending by default.
        /// </summary>
		public ProcessMapItemByZLayerOrderComparer()
            : this(false)
		{
		}//eof constructor



		/// <summary>
		/// -1 gives descending order; the ascend constructor flips it to 1. Multiplying the
		/// CompareTo result by this value reverses the order without a second code path.
		/// </summary>
		private readonly int _direction = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ascend"></param>
		public ProcessMapItemByZLayerOrderComparer(bool ascend) : base()
		{
			if (ascend)
			{
				_direction = 1;
			}
		}//eof constructor



		#region IComparer Members

		public int Compare(object x, object y)
		{
            // A null on either side fails the type test and throws rather than sorting nulls
            // first.
            if (x is ProcessMapItem && y is ProcessMapItem)
            {
                return this.Compare((ProcessMapItem)x, (ProcessMapItem)y);
            }

            throw new NotSupportedException("Can't compare objects other than ProcessControls");
		}//eof method

		#endregion



        /// <summary>
        /// Compare two ProcessMapItems. First compares their ZLayer.
        /// Only if their ZLayers are identical compares the ZLayerOrders of the two items.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(ProcessMapItem x, ProcessMapItem y)
        {
            if (x.ZLayer != y.ZLayer)
            {
                // For example, ZLayer 2 against 5 gives CompareTo -1; with descending order this
                // becomes +1, so layer 5 sorts first.
                return _direction * x.ZLayer.CompareTo(y.ZLayer);
            }
            else
            {
                return _direction * x.ZLayerOrder.CompareTo(y.ZLayerOrder);
            }
        }//eof method
	}//eof class
}//eof namespace
