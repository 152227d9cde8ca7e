using System.Collections.Generic;
using CoreModule.Frame;

/// <summary>
/// Tasks wait in a queue (by priority, then in the order added) until an agent is free; Update
/// frees the agents whose task is Done, updates the ones still working, and then hands waiting
/// tasks to free agents.
/// </summary>
public class ZTaskPool<T> where T : ZTaskBase
{
    private readonly Stack<ITaskAgent<T>> m_FreeAgents = new Stack<ITaskAgent<T>>();
    private readonly LinkedList<ITaskAgent<T>> m_WorkingAgents = new LinkedList<ITaskAgent<T>>();
    private readonly LinkedList<T> m_WaitingTasks = new LinkedList<T>();

    public void AddAgent(ITaskAgent<T> agent)
    {
        if (agent == null)
        {
            throw new System.Exception("Task agent is invalid.");
        }
        agent.Initialize();
        m_FreeAgents.Push(agent);
    }

    public void AddTask(T task)
    {
        if (task == null)
        {
            throw new System.Exception("Task is invalid.");
        }
        task.Status = ZTaskStatus.Todo;
        LinkedListNode<T> current = m_WaitingTasks.Last;
        while (current != null && current.Value.Priority < task.Priority)
        {
            current = current.Previous;
        }
        if (current != null)
        {
            m_WaitingTasks.AddAfter(current, task);
        }
        else
        {
            m_WaitingTasks.AddFirst(task);
        }
    }

    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        ProcessRunningTasks(elapseSeconds, realElapseSeconds);
        ProcessWaitingTasks();
    }

    private void ProcessRunningTasks(float elapseSeconds, float realElapseSeconds)
    {
        LinkedListNode<ITaskAgent<T>> current = m_WorkingAgents.First;
        while (current != null)
        {
            LinkedListNode<ITaskAgent<T>> next = current.Next;
            ITaskAgent<T> agent = current.Value;
            if (agent.Task == null || agent.Task.Done)
            {
                m_WorkingAgents.Remove(current);
                if (agent.Task != null)
                {
                    agent.Reset();
                }
                m_FreeAgents.Push(agent);
            }
            else
            {
                agent.Update(elapseSeconds, realElapseSeconds);
            }
            current = next;
        }
    }

    private void ProcessWaitingTasks()
    {
        while (m_FreeAgents.Count > 0 && m_WaitingTasks.Count > 0)
        {
            T task = m_WaitingTasks.First.Value;
            m_WaitingTasks.RemoveFirst();
            ITaskAgent<T> agent = m_FreeAgents.Pop();
            m_WorkingAgents.AddLast(agent);
            agent.Start(task);
        }
    }

    /// <summary>The task with that serial id among those agents are working on (Done ones included
    /// until the next Update frees their agent); null when none is.</summary>
    public T GetWorkTaskForSerialId(int serialId)
    {
        foreach (ITaskAgent<T> agent in m_WorkingAgents)
        {
            if (agent.Task != null && agent.Task.SerialId == serialId)
            {
                return agent.Task;
            }
        }
        return null;
    }

    /// <summary>The tasks agents are working on, in the order they were started.</summary>
    public List<T> GetWorkIngTaskList()
    {
        List<T> tasks = new List<T>();
        foreach (ITaskAgent<T> agent in m_WorkingAgents)
        {
            if (agent.Task != null)
            {
                tasks.Add(agent.Task);
            }
        }
        return tasks;
    }

    /// <summary>The waiting tasks, in the order they will start.</summary>
    public List<T> GetWaitTaskList()
    {
        return new List<T>(m_WaitingTasks);
    }
}
