/*
 * Exception built either empty or from another exception, copying that exception's message but not
 * keeping it as the inner exception.
 */
using System;

namespace ProjectCentralNS {
    public class NGSSLProbeMismatchException : Exception {

        public NGSSLProbeMismatchException() {

        }

        public NGSSLProbeMismatchException(Exception ex) : base(ex.Message) {

        }

    }
}
