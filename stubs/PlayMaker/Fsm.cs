// Stand-in for PlayMaker's state machines: the PlayMakerFSM component (its variables, the events
// sent to it), FSM events and state actions. The host enters a state with PlayMakerFSM.Enter; its
// actions then update each frame until they finish.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        public string Name { get; }
        public FsmEvent(string name) { Name = name; }
    }

    public class Fsm
    {
        internal PlayMakerFSM m_owner;

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) m_owner.SendEvent(fsmEvent.Name);
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public bool Finished { get; private set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }

        public void Finish() { Finished = true; }

        internal void Enter(Fsm fsm)
        {
            Fsm = fsm;
            Finished = false;
            OnEnter();
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    readonly HutongGames.PlayMaker.Fsm m_fsm = new HutongGames.PlayMaker.Fsm();
    readonly List<HutongGames.PlayMaker.FsmStateAction> m_actions = new List<HutongGames.PlayMaker.FsmStateAction>();

    public HutongGames.PlayMaker.FsmVariables FsmVariables { get; } = new HutongGames.PlayMaker.FsmVariables();
    public string LastEvent { get; private set; }
    public event Action<string> EventSent;

    public void SendEvent(string eventName)
    {
        LastEvent = eventName;
        EventSent?.Invoke(eventName);
    }

    // Host: enters a state made of these actions.
    public void Enter(params HutongGames.PlayMaker.FsmStateAction[] actions)
    {
        m_fsm.m_owner = this;
        m_actions.Clear();
        m_actions.AddRange(actions);
        foreach (var action in actions) action.Enter(m_fsm);
    }

    void Update()
    {
        foreach (var action in m_actions.ToArray())
            if (!action.Finished) action.OnUpdate();
    }
}
