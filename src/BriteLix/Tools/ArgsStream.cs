/*
 * Walks an array of argument strings with a cursor: Current reads the string at the cursor, Next
 * moves it forward, and GetArguments takes a fixed number of strings in order.
 */
using System;
using System.Collections.Generic;

namespace BriteLix.Tools
{
    public class ArgsStream {
        private readonly string[] _args;

        private long _curIdx = 0;

        public ArgsStream(string[] args) {
            _args = args;
        }

        public bool IsEnd { get { return _curIdx >= _args.Length; } }

        /// <summary>
        /// Reading this at the end of the array throws IndexOutOfRangeException.
        /// </summary>
        public string Current { get { return _args[_curIdx]; } }

        /// <summary>
        /// Returns true once the cursor has moved past the last element, not when more remain.
        /// </summary>
        public bool Next() {
            _curIdx++;
            return IsEnd;
        }

        public string[] GetArguments(int count) {
            List<string> result = new List<string>();

            while (result.Count < count && !IsEnd) {
                result.Add(Current);
                Next();
            }

            // Strings read before the shortfall stay consumed even though this throws.
            if (result.Count < count) {
                throw new ArgsException(Strings.ExpectedAnArgument);
            }

            return result.ToArray();
        }
    }
}
