namespace CoreModule.Frame
{
    /// <summary>
    /// Works one task of a ZTaskPool at a time. The pool calls Initialize once when the agent is
    /// added, Start with each task it hands over, Update every frame while the task runs, and Reset
    /// once the task is Done.
    /// </summary>
    public interface ITaskAgent<T>
    {
        T Task { get; }

        void Initialize();

        void Update(float elapseSeconds, float realElapseSeconds);

        void Shutdown();

        void Start(T task);

        void Reset();
    }
}
