/*
 * Exception type with no message, identified only by its type when caught.
 */
using System;

namespace ProjectCentralNS {
    public class NGProbeMismatchException : Exception {

        public NGProbeMismatchException() {

        }

    }
}
