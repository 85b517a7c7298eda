/*
 * Minimal assertion helpers for the comparer tests; each failure throws a plain Exception whose
 * message shows the expected and actual values.
 */
using System;
using System.Collections;

namespace ComparerTest.Core
{
    /// <summary>
    /// 比對結果斷言：不相等時拋出例外
    /// </summary>
    public static class Assert
    {
        public static void AreEqual(object expected, object actual)
        {
            // Static object.Equals treats two nulls as equal and otherwise calls expected's
            // Equals, so a boxed int 1 and a boxed long 1 are not equal.
            if (!Equals(expected, actual))
            {
                throw new Exception($"預期 {expected}，實際 {actual}");
            }
        }

        public static void AreEqual(double expected, double actual, double delta)
        {
            // A difference equal to delta passes; expected 1.0, actual 1.05 and delta 0.1 give
            // 0.05 and pass.
            if (Math.Abs(expected - actual) > delta)
            {
                throw new Exception($"預期 {expected}±{delta}，實際 {actual}");
            }
        }
    }

    public static class CollectionAssert
    {
        public static void AreEqual(IEnumerable expected, IEnumerable actual)
        {
            var e1 = expected.GetEnumerator();
            var e2 = actual.GetEnumerator();
            int index = 0;
            while (true)
            {
                bool more1 = e1.MoveNext();
                bool more2 = e2.MoveNext();
                // Both enumerators advance in lockstep; for [1,2] against [1,2,3], the third step
                // finds that only actual has more and throws at index 2.
                if (more1 != more2)
                {
                    throw new Exception($"集合長度不同，於索引 {index}");
                }
                if (!more1)
                {
                    return;
                }
                if (!Equals(e1.Current, e2.Current))
                {
                    throw new Exception($"集合於索引 {index} 不同：預期 {e1.Current}，實際 {e2.Current}");
                }
                index++;
            }
        }
    }
}
