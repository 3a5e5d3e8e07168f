/*
 * Holds an enumerator with its index and two CoroutineMgr kind values.
 */
using System.Collections;

public class CoroutineInfo
{
    public IEnumerator coroutine;
    public int Index;
    public CoroutineMgr.RUN_KIND runKind;
    public CoroutineMgr.KIND keyKind;
}
