/*
 * Exception type that only carries the message given to its constructor.
 */
using System;


namespace ProjectCentralNS {
    public class NGProblemException : Exception {

        public NGProblemException(string message) :  base(message) {
    
        }
    }
}
