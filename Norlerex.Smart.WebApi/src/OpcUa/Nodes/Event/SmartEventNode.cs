/*
 * Represents an OPC UA event node with an optional typed Result child. When T is exactly
 * EventArgs, no Result node exists, so reading Result gives default and writes are ignored.
 * SetResult stores the value, stamps Time and ReceiveTime with the same local time, and reports
 * the event from the parent only when a context was supplied.
 */
using Opc.UaFx;
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Event;

public class SmartEventNode<T> : OpcEventNode
{
    private const string EventTypeText = "EventType";
    private readonly OpcDataVariableNode<T> ResultNode;
    private readonly OpcContext Context;
    private readonly IOpcNode ParentNode;

    public SmartEventNode(IOpcNode parent, string eventName, OpcContext context) : base(parent, eventName)
    {
        ParentNode = parent;
        Context = context;

        // For example, eventName "Done" gives the id "DoneEventType" in namespace index 2, used
        // for both the event type and the type definition.
        EventTypeId = new OpcNodeId($"{eventName}{EventTypeText}", 2);
        TypeDefinitionId = new OpcNodeId($"{eventName}{EventTypeText}", 2);

        if (typeof(T) == typeof(EventArgs)) return;
        
        ResultNode = new OpcDataVariableNode<T>(this, "2:Result")
        {
            TypeDefinitionId = new OpcNodeId("i=68"),
            DataTypeId = new OpcNodeId(typeof(T).FullName, 2)
        };
    }

    public T Result
    {
        get => ResultNode == null ? default : ResultNode.Value;
        set
        {
            if (ResultNode is not null)
            {
                ResultNode.Value = value;
            }
        }
    }

    public void SetResult(object sender, T args)
    {
        Result = args;
        var timeNow = DateTime.Now;
        Time = timeNow;
        ReceiveTime = timeNow;

        if (Context is not null)
        {
            ReportEventFrom(Context, ParentNode);
        }
    }
}
