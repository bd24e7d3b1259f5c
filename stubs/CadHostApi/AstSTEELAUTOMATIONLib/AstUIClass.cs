// Stands in for the host's user interaction: the user's picks are given in advance, in order; a pick of the wrong class is refused.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>
    /// No prompt is shown here; each call only appends PromptNo to Prompts, whereas the host
    /// displays the numbered prompt to the user.
    /// </summary>
    public class AstUIClass : AstUI, IClassFilter
    {
        private readonly Queue<object> m_Picks = new Queue<object>();
        private readonly List<eClassType> m_Accepted = new List<eClassType>();

        public List<int> Prompts { get; } = new List<int>();

        /// <summary>Queues one pick: an IAstObject for a single pick, an AstObjectsArr for a multiple pick, null for Esc.</summary>
        public void QueuePick(object Pick)
        {
            m_Picks.Enqueue(Pick);
        }

        public void ClearClassFilter()
        {
            m_Accepted.Clear();
        }

        public IClassFilter GetClassFilter()
        {
            return this;
        }

        public void AppendAcceptedClass(eClassType ClassType)
        {
            m_Accepted.Add(ClassType);
        }

        public IAstObject AcquireSingleObject(int PromptNo, ref eUIErrorCodes ErrorCode)
        {
            Prompts.Add(PromptNo);
            object pick = m_Picks.Count > 0 ? m_Picks.Dequeue() : null;
            var single = pick as IAstObject;
            if (single == null)
            {
                ErrorCode = pick == null ? eUIErrorCodes.eUIErrorEsc : eUIErrorCodes.eUIErrorBadObject;
                return null;
            }
            if (!Accepts(single))
            {
                ErrorCode = eUIErrorCodes.eUIErrorBadObject;
                return null;
            }
            ErrorCode = eUIErrorCodes.eUIErrorOk;
            return single;
        }

        public AstObjectsArr AcquireMultipleObjects(int PromptNo, ref eUIErrorCodes ErrorCode)
        {
            Prompts.Add(PromptNo);
            object pick = m_Picks.Count > 0 ? m_Picks.Dequeue() : null;
            var many = pick as AstObjectsArr;
            if (many == null || many.Count == 0)
            {
                ErrorCode = eUIErrorCodes.eUIErrorNone;
                return new AstObjectsArrClass();
            }
            foreach (IAstObject o in many)
                if (!Accepts(o))
                {
                    ErrorCode = eUIErrorCodes.eUIErrorBadObject;
                    return new AstObjectsArrClass();
                }
            ErrorCode = eUIErrorCodes.eUIErrorOk;
            return many;
        }

        public IAstObject AcquireBeamWithEnd(int PromptNo, ref eUIErrorCodes ErrorCode, ref eBeamEnd BeamEnd)
        {
            // BeamEnd is always kStart here, while the host reports the end nearer to where the
            // user picked.
            BeamEnd = eBeamEnd.kStart;
            return AcquireSingleObject(PromptNo, ref ErrorCode);
        }

        private bool Accepts(IAstObject o)
        {
            if (m_Accepted.Count == 0)
                return true;
            foreach (eClassType c in m_Accepted)
                if (o.IsKindOf(c))
                    return true;
            return false;
        }
    }
}
