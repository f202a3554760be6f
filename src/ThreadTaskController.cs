using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

public class ThreadTaskController
{

    class TaskItem
    {
        public Action Task;
        public Action OnComplate;

        public bool IsComplate;
        public Exception Error;

        public virtual void Complate()
        {
            if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
            OnComplate.Execute();
        }
    }

    List<TaskItem> _taskItemsList = new List<TaskItem>();

    public void RunTask(Action task, Action onComplate)
    {
        var taskItem = new TaskItem();
        taskItem.Task = task;
        taskItem.OnComplate = onComplate;

        _taskItemsList.Add(taskItem);

        // The job runs on a pool thread. Only IsComplate and a thrown exception are written back
        // here, and the callback is left for OnUpdate on the main loop.
        ThreadPool.QueueUserWorkItem(target =>
            {
                var taskObj = (TaskItem)target;
                // An exception from the job is kept: OnUpdate logs it as the task's failure instead
                // of running its callback.
                try
                {
                    taskObj.Task.Execute();
                }
                catch (Exception e)
                {
                    taskObj.Error = e;
                }
                taskObj.IsComplate = true;
            }, taskItem);
    }

    public void OnUpdate()
    {
        // Iterating backwards keeps the remaining indices valid while completed items are removed.
        for (var i = _taskItemsList.Count - 1; i >= 0; i--)
        {
            var taskItem = _taskItemsList[i];
            if (!taskItem.IsComplate) continue;
            try
            {
                // The item is removed before its callback runs, so a callback that throws is
                // logged and not retried.
                _taskItemsList.Remove(taskItem);
                taskItem.Complate();
            }
            catch (Exception ex)
            {
                var strEx =
                    UnityEngine.StackTraceUtility.ExtractStringFromException(ex);
                Logger.LogError("Task exec failed:" + ex + "\n" + strEx);
            }
        }
    }
}
