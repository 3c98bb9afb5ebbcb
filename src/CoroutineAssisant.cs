/*
 * Runs delayed and repeating callbacks as coroutines on one singleton component. The delay and
 * counted-repeat forms are fire-and-forget. The endless repeat form is stored in a dictionary
 * under a caller-chosen index, so StopRepeatCoroutine can end it later. RemoveIntance stops every
 * stored coroutine, then destroys the object, which ends the unstored ones too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CoroutineAssisant : SingletonMono<CoroutineAssisant>
{
    /// <summary>
    /// Maps each caller-chosen index to its endless repeat coroutine. Only the indexed
    /// StartCoroutineRepeat adds entries, and only StopRepeatCoroutine and RemoveIntance remove
    /// them.
    /// </summary>
    private Dictionary<int, Coroutine> CoroutineList;
    private int CoroutineIndex;

    public override void Init()
    {
        base.Init();
    }
    public override void RemoveIntance()
    {
        base.RemoveIntance();
        foreach (var item in CoroutineList)
        {
            StopCoroutine(item.Value);
        }
        CoroutineList.Clear();
        Destroy(gameObject);
    }


    /// <summary>
    /// The dictionary is created here, so the indexed methods and RemoveIntance need Awake to have
    /// run first.
    /// </summary>
    private void Awake()
    {
        CoroutineList = new Dictionary<int, Coroutine>();
    }

    public void StartCoroutineDelay( float delay, System.Action callback)
    {
        StartCoroutine(_StartCoroutineDelay(delay, callback));
    }
    IEnumerator _StartCoroutineDelay(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback?.Invoke();
    }

    public void StartCoroutineRepeat( float interval, int repeatCount, System.Action func)
    {
        StartCoroutine(_StartCoroutineRepeat(interval, repeatCount, func));
    }

    /// <summary>
    /// Waits before each call, so interval 1 and repeatCount 3 call func at 1, 2 and 3 seconds. A
    /// count of zero or less never calls it.
    /// </summary>
    IEnumerator _StartCoroutineRepeat(float interval, int repeatCount, System.Action func)
    {
        while (repeatCount > 0)
        {
            yield return new WaitForSeconds(interval);
            func();
            repeatCount--;
        }
    }

    /// <summary>
    /// 重复执行func
    /// </summary>
    /// <param name="interval">间隔</param>
    /// <param name="func">执行方法</param>
    /// <param name="index">方法序列</param>
    public void StartCoroutineRepeat( float interval, System.Action func, int index)
    {
        // A second start with an index already in use is ignored, and the first coroutine keeps
        // running.
        if (CoroutineList.ContainsKey(index))
        {
            return;
        }
        var temp = StartCoroutine(_StartCoroutineRepeat(interval, func));
        CoroutineList.Add(index, temp);
    }

    /// <summary>
    /// An unknown index does nothing. Removing the entry before stopping lets the same index be
    /// used again at once.
    /// </summary>
    public void StopRepeatCoroutine(int index)
    {
        if (CoroutineList.ContainsKey(index))
        {
            var coroutine = CoroutineList[index];
            CoroutineList.Remove(index);
            StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Never ends by itself. Only StopCoroutine, through StopRepeatCoroutine or RemoveIntance, or
    /// destroying the object ends it.
    /// </summary>
    IEnumerator _StartCoroutineRepeat(float interval, System.Action func)
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            func();
        }
    }
}
