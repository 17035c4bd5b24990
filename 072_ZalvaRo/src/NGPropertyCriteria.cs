/*
 * Extends a property with an output flag, a comparison operator and a sort mode, alongside the
 * inherited name, value and type.
 */
namespace ZalvaRo
{
    public class NGPropertyCriteria : NGProperty
    {
        public enum CompareOperators : int
        {
            None = 0,
            Is = 1,
            IsNot = 2,
            Like = 3,
            NotLike = 4,
            Greater = 5,
            Smaller = 6,
            GreaterOrEqual = 7,
            SmallerOrEqual = 8,
            FullText = 9

        }

        public enum SortModes : int
        {
            None = 0,
            Asc = 1,
            Desc = 2
        }

        public bool Output;
        public CompareOperators Compare;
        public SortModes Sort;

        /// <summary>
        /// All three fields keep their defaults: Output false, Compare None and Sort None.
        /// </summary>
        public NGPropertyCriteria()
        {
            // Simple Default Constructor
        }

     


    }
 
}
