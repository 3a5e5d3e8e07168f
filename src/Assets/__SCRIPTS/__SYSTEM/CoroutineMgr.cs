/*
 * Runs coroutines on one singleton host and groups them by KIND, keeping one list per kind in
 * m_Dic. RunCoroutine appends a new entry, and then either replaces the kind's running entry
 * (REMOVE) or queues behind it (WAIT). Each coroutine is expected to report its end through
 * resultCoroutine, which drops its entry and starts the next entry if that entry is a WAIT.
 * removeCoroutine stops and forgets a whole kind, and GetRemainCountOrRemove reports a kind's
 * count or trims it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineMgr : MonoSingleton<CoroutineMgr>
{
    public enum KIND
    {
        co_UIDraggablePanel2_Smooth,
        /// <summary>
        /// Has the same value as co_UIDraggablePanel2_Smooth, so both names map to the same list
        /// key.
        /// </summary>
        co_UIDraggablePanel2_Smooth2 = co_UIDraggablePanel2_Smooth,

        co_UIDraggablePanel2_Alpha,

        SIZE
    }

    public enum RUN_KIND
    {
        REMOVE,
        WAIT,
        SIZE
    }

    /// <summary>
    /// Static counter that gives each CoroutineInfo a distinct Index; resultCoroutine uses that
    /// Index to find the entry to remove.
    /// </summary>
    private static int m_Index = 0;
    private Dictionary<KIND, List<CoroutineInfo>> m_Dic = new Dictionary<KIND, List<CoroutineInfo>>();

    public CoroutineInfo RunCoroutine(KIND kind, IEnumerator coroutine, RUN_KIND runKind = RUN_KIND.REMOVE)
    {
        if (m_Dic.ContainsKey(kind))
        {
            var coroutineInfo = new CoroutineInfo();
            coroutineInfo.coroutine = coroutine;
            coroutineInfo.Index = m_Index++;
            coroutineInfo.runKind = runKind;
            coroutineInfo.keyKind = kind;

            m_Dic[kind].Add(coroutineInfo);
        }
        else
        {
            var infos = new List<CoroutineInfo>();

            var coroutineInfo = new CoroutineInfo();
            coroutineInfo.coroutine = coroutine;
            coroutineInfo.Index = m_Index++;
            coroutineInfo.runKind = runKind;
            coroutineInfo.keyKind = kind;

            infos.Add(coroutineInfo);
            m_Dic.Add(kind, infos);
        }

        switch (runKind)
        {
            case RUN_KIND.REMOVE:
            {
                // Example: the list holds [A] and a new REMOVE call adds B, giving [A, B]. A is
                // stopped and removed, which leaves B at the head, and B is started and returned.
                if (m_Dic[kind].Count > 1)
                {
                    var coroutineInfo = m_Dic[kind][0];
                    StopCoroutine(coroutineInfo.coroutine);
                    m_Dic[kind].Remove(m_Dic[kind][0]);
                }
                var info = m_Dic[kind][0];
                StartCoroutine(info.coroutine);

                return m_Dic[kind][0];
            }

            case RUN_KIND.WAIT:
            {
                // If the new entry is alone in the list it starts now; otherwise it stays queued,
                // and the current head is returned without starting anything.
                if (m_Dic[kind].Count <= 1)
                {
                    var coroutineInfo = m_Dic[kind][0];
                    StartCoroutine(coroutineInfo.coroutine);

                    return m_Dic[kind][0];
                }

                return m_Dic[kind][0];
            }
        }

        return null;
    }

    public CoroutineInfo resultCoroutine(CoroutineInfo coroutineInfo)
    {
        var key = coroutineInfo.keyKind;

        if (m_Dic.ContainsKey(key))
        {
            for (var i = 0; i < m_Dic[key].Count; i++)
            {
                if (coroutineInfo.Index == m_Dic[key][i].Index)
                {
                    m_Dic[key].RemoveAt(i);
                    break;
                }
            }

            if (m_Dic[key].Count > 0)
                if (m_Dic[key][0].runKind == RUN_KIND.WAIT)
                {
                    StartCoroutine(m_Dic[key][0].coroutine);
                    return m_Dic[key][0];
                }
        }

        return null;
    }

    public bool removeCoroutine(KIND key)
    {
        if (m_Dic.ContainsKey(key))
        {
            for (var i = 0; i < m_Dic[key].Count; i++) StopCoroutine(m_Dic[key][i].coroutine);
            m_Dic[key].Clear();
            m_Dic.Remove(key);
            return true;
        }

        return false;
    }

    public int GetRemainCountOrRemove(KIND key, bool isRemove = false, int limitCount = 0)
    {
        if (m_Dic.ContainsKey(key))
        {
            var count = m_Dic[key].Count;

            // The count is read before any removal. With 3 entries and limitCount 2, all entries
            // are removed and 3 is returned.
            if (isRemove && count > limitCount)
            {
                removeCoroutine(key);
            }
            return count;
        }

        return 0;
    }
}
