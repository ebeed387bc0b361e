using UnityEngine;

/// <summary>
/// Gives the communication handler of the environment it stands for.
/// </summary>
public class EnvironmentHandler : MonoBehaviour
{
    public CommunicationManagerHandler HandlerToRefresh;

    public CommunicationManagerHandler GetHandlerToRefresh()
    {
        return HandlerToRefresh;
    }
}
