/*
 * Tests running blocking work alongside Unity coroutines. Start hands TestC to the shared
 * Handler's coroutine runner. TestC logs, waits five seconds, logs again, then yields a
 * WaitForThreadCoroutine whose delegate sleeps fifteen seconds before the last log. Update spins
 * the object every frame, so a stall of the main thread would show as a frozen rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using jalriNor.Async;

public class ThreadTest : MonoBehaviour
{
    private void Start()
    {
        jalriNor.Unity.SingletonScript<Handler>.Instance.StartCoroutineCustom(TestC());
    }

    IEnumerator TestC()
    {
        Debug.Log(Application.dataPath);
        yield return new WaitForSeconds(5);
        Debug.Log(Application.dataPath);
        // The coroutine resumes and writes its final log only once this wrapped delegate, a
        // fifteen-second sleep, has finished.
        yield return new WaitForThreadCoroutine(delegate
        {
            Thread.Sleep(15000);
        });
        Debug.Log(Application.dataPath);
    }

    private void Update()
    {
        // Scaling by Time.deltaTime gives 100 degrees per second whatever the frame rate is.
        transform.Rotate(Vector3.right, Time.deltaTime * 100);
    }

    static void AsyncCallback(object state)
    {
        Thread.Sleep(2000);
        ThreadMessage("AsyncCallback");

        jalriNor.Devs.Logger.D("Async thread do work!");
    }

    static void ThreadMessage(string data)
    {
        // Adds the managed thread id to the text, so each log line shows which thread wrote it.
        string message = string.Format("{0}\n  CurrentThreadId is {1}", data, Thread.CurrentThread.ManagedThreadId

        );
        jalriNor.Devs.Logger.D(message);
    }

    private IEnumerator TestCoroutine(int index)
    {
        jalriNor.Devs.Logger.D(index + ":Start");

        yield return new ThreadHandler.GotoBackgroundThread(ThreadHandler.AbsGotoThread.DEFAULT_TIMEOUT_MS);
        Thread.Sleep(3000);

        // Switches back to the main thread before reading Application.dataPath, since Unity
        // expects its API to be used there.
        yield return new ThreadHandler.GotoMainThread(ThreadHandler.AbsGotoThread.DEFAULT_TIMEOUT_MS);
        jalriNor.Devs.Logger.D(index + ":" + Application.dataPath);

        yield return new ThreadHandler.GotoMainThread(ThreadHandler.AbsGotoThread.DEFAULT_TIMEOUT_MS);
        jalriNor.Devs.Logger.D(index + ":" + Application.dataPath);

        yield return new ThreadHandler.GotoBackgroundThread(ThreadHandler.AbsGotoThread.DEFAULT_TIMEOUT_MS);
        Thread.Sleep(3000);

        yield return new WaitForSeconds(3);
        jalriNor.Devs.Logger.D(index + ":" + Application.dataPath);

        yield return new ThreadHandler.GotoBackgroundThread(ThreadHandler.AbsGotoThread.DEFAULT_TIMEOUT_MS);
        Thread.Sleep(3000);

        yield return new ThreadHandler.GotoMainThread(ThreadHandler.AbsGotoThread.DEFAULT_TIMEOUT_MS);
        jalriNor.Devs.Logger.D(index + ":" + Application.dataPath);
        jalriNor.Devs.Logger.D(index + ":End");
    }
}
