/*
 * Keeps the handler for the current network environment, chosen from three handlers built when
 * events are registered. It also holds a reconnect record that one event both hands out and
 * clears.
 */
using System.Collections.Generic;
using UnityEngine;
using TaldaVel;

public class ZNetworkLogic : ZLogicBase
{
    public enum NetworkEnv
    {
        DEFAULT,
        IN_MATCHING,
        IN_GAMING,
    }

    public struct ReconnectEnv
    {
        public string mainDialogPage;
    }

    private NetworkEnv              _env;
    private INetworkStateHandler        _handler;
    private Dictionary<NetworkEnv, INetworkStateHandler> _handlers;
    private GameObject networkUnstableSensitive;

    private ReconnectEnv            _reconnectEnv = new ReconnectEnv();

    private void CloseUnstableSensitive()
    {
        if (networkUnstableSensitive != null)
        {
            networkUnstableSensitive.SetActive(false);
            // Sent only when the object exists, right after hiding it.
            this.GetEventComp().Send(GameEvents.NetworkSensitive.Create(true));
        }
    }

    protected override void registerEvents()
    {
        // The map has to exist before the SetEnv call below, which reads it.
        this._handlers = new Dictionary<NetworkEnv, INetworkStateHandler>();
        this._handlers.Add(NetworkEnv.DEFAULT, new DefaultHandler(this.GetEventComp()));
        this._handlers.Add(NetworkEnv.IN_MATCHING, new MatchingHandler(this.GetEventComp()));
        // Unlike the other two, GameHandler is built without the event component.
        this._handlers.Add(NetworkEnv.IN_GAMING, new GameHandler());
        this.SetEnv(NetworkEnv.DEFAULT);
        this.ClearReconnectEnv();
        this.GetEventComp().Listen<GameEvents.NetworkSetEnv>(evt => this.SetEnv(evt.env));
        // ReconnectEnv is a struct, so the callback receives a copy and the clear that follows
        // does not change what it was given.
        this.GetEventComp().Listen<GameEvents.NetworkGetAndClearReconnectEnv>((evt => {
            evt.callback(this._reconnectEnv);
            this.ClearReconnectEnv();
        }));
    }

    private void ClearReconnectEnv()
    {
        _reconnectEnv.mainDialogPage = string.Empty;
    }

    private void SetEnv(NetworkEnv env)
    {
        INetworkStateHandler handler;
        if (this._handlers.TryGetValue(env, out handler))
        {
            this._handler = handler;
        }
        else
        {
            // An env with no handler falls back to the DEFAULT handler, while _env still records
            // the requested value.
            this._handler = this._handlers[NetworkEnv.DEFAULT];
        }
        this._env = env;
    }
}
