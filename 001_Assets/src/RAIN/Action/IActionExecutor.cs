/*
 * Contract for running Actions for an Agent: reset, queue with a delay, insert by sequence, remove
 * by name, pause, delayed unpause and clear.
 */
using RAIN.Core;

namespace RAIN.Action
{
    public interface IActionExecutor
    {
        void Reset(Agent actor);
        void Reset(Agent actor, ActionContext context);
        void AddAction(Action action, float delay);
        void InsertAction(Action action, int sequence);
        void RemoveAction(string actionName);
        void Pause();
        void Unpause(float delay);
        void Clear();
    }
}
