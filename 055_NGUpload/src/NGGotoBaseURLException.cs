/*
 * Exception wrapping the cause of a failure to reach the base URL.
 */
using System;

namespace NGUpload
{
	public class NGGotoBaseURLException : Exception
	{
		public NGGotoBaseURLException(Exception innerException)
				: base("Error going to base url", innerException)
        {
		}
	}
}
