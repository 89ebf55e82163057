/*
 * Provides a mutable two-value tuple with value equality, usable as a dictionary or hash-set key
 * as long as its parts are not changed while stored.
 */
using System;

namespace ELTATEC
{
	public class Pair<FirstType, SecondType>
	{
		public Pair(FirstType first, SecondType second)
		{
	        this.first = first;
	        this.second = second;
		}

	    private FirstType first;

	    public FirstType First
	    {
	    	get { return first; }
	    	set { first = value; }
	    }

	    private SecondType second;

	    public SecondType Second
	    {
	    	get { return second; }
	    	set { second = value; }
	    }

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
       
			if (obj == this)
				return true;

			Pair<FirstType, SecondType> pair = obj as Pair<FirstType, SecondType>;
       
			if (pair == null)
				return false;

			// Null parts compare equal only to null; for value-type arguments the null tests are
			// always false and Equals is called directly.
			return 
				((first == null && pair.first == null) || (first != null && first.Equals(pair.first))) 
				&& ((second == null && pair.second == null) || (second != null && second.Equals(pair.second)));
		}

		public override int GetHashCode()
		{
			// Combines with a multiplier of 31, wrapping on overflow: hashes 1 and 2 give 1 × 31 +
			// 2 = 33.
			return unchecked(((first == null ? 0 : first.GetHashCode()) * 31) + (second == null ? 0 : second.GetHashCode()));
		}
	}
}
