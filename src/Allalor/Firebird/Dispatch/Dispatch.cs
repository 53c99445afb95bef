/*
 * A message record for one command or report, reused through a static stack. Unpool pops the most
 * recently pooled instance and overwrites its fields, or allocates a new one when the stack is
 * empty; Pool pushes an instance back. A listener must not keep a Dispatch after its callback
 * returns, because a later Unpool may overwrite it.
 */
using System.Collections.Generic;

namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Is a specific instance of a Command or a Report.
    /// </summary>
    public class Dispatch
    {
        /// <summary>
        /// Shared by every dispatcher; it starts with room for 8 and grows without limit.
        /// </summary>
        private static readonly List<Dispatch> POOL = new List<Dispatch>(8);

        public Dispatch(EDispatchId aDispatchId, EDispatchType aDispatchType, object aParameter)
        {
            Update(aDispatchId, aDispatchType, aParameter);
        }

        public EDispatchId DispatchId { get; private set; }

        public EDispatchType DispatchType { get; private set; }

        public object Parameter { get; private set; }

        public void Update(EDispatchId aDispatchId, EDispatchType aDispatchType, object aParameter)
        {
            DispatchId = aDispatchId;
            DispatchType = aDispatchType;
            Parameter = aParameter;
        }

        public override string ToString()
        {
            return string.Format("[{0} '{1}' with parameter '{2}']", DispatchType, DispatchId, Parameter);
        }

        public static Dispatch Unpool(EDispatchId aDispatchId, EDispatchType aDispatchType, object aParameter)
        {
            int count = POOL.Count;
            if (count == 0)
                return new Dispatch(aDispatchId, aDispatchType, aParameter);

            // Taking from the end makes RemoveAt cheap and gives last-in, first-out reuse.
            Dispatch result = POOL[count - 1];
            POOL.RemoveAt(count - 1);

            result.Update(aDispatchId, aDispatchType, aParameter);

            return result;
        }

        /// <summary>
        /// No duplicate check, so each instance must be pooled once, or two Unpool calls would hand
        /// out the same object.
        /// </summary>
        public static void Pool(Dispatch aDispatch)
        {
            POOL.Add(aDispatch);
        }
    }
}
