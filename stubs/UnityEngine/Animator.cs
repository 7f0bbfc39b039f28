// Stand-in for the Unity engine: Animator. It keeps its parameters; what the host registers for a parameter
// stands in for the animator controller's transitions and animation events and runs when the parameter is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, List<Action>> actions = new Dictionary<string, List<Action>>();

        /// <summary>Host side: run action whenever the parameter is set while the animator plays.</summary>
        public void OnParameter(string name, Action action)
        {
            if (!actions.TryGetValue(name, out List<Action> list)) actions[name] = list = new List<Action>();
            list.Add(action);
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            // A transition that runs consumes the trigger.
            if (Run(name)) parameters[name] = false;
        }

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public bool GetBool(string name) => Get<bool>(name);
        public int GetInteger(string name) => Get<int>(name);

        void Set(string name, object value)
        {
            parameters[name] = value;
            Run(name);
        }

        T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;

        // A disabled or inactive animator does not evaluate its controller.
        bool Run(string name)
        {
            if (!enabled || !gameObject.activeInHierarchy || !actions.TryGetValue(name, out List<Action> list) || list.Count == 0) return false;
            foreach (Action a in list.ToArray()) a();
            return true;
        }
    }
}
