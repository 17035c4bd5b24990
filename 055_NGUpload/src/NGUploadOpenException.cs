/*
 * Exception wrapping the cause of a failure to open the upload connection.
 */
using System;

namespace NGUpload
{
	public class NGUploadOpenException : Exception
	{
		public NGUploadOpenException(Exception innerException)
			: base("Error opening upload connection", innerException)
        {
		}
	}
}
