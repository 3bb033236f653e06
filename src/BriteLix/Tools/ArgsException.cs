/*
 * Exception carrying only a message, thrown by ArgsStream when arguments run out.
 */
using System;

namespace BriteLix.Tools
{
    public class ArgsException : Exception {
        public ArgsException(string message) : base (message) {
        }
    }
}
