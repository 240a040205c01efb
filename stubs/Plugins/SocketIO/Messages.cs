// Stand-in for the socket.io client's message types (SocketIOClient.Messages): a received event as handed to an On
// handler; Json.args holds the event's arguments (each a string, see Client.cs for the framing).
namespace SocketIOClient.Messages
{
	public interface IMessage
	{
		JsonEncodedEventMessage Json { get; }
	}

	public class JsonEncodedEventMessage
	{
		public string name;
		public object[] args;

		public JsonEncodedEventMessage(string name, object[] args)
		{
			this.name = name;
			this.args = args;
		}
	}

	internal class EventMessage : IMessage
	{
		public JsonEncodedEventMessage Json { get; private set; }

		public EventMessage(JsonEncodedEventMessage json)
		{
			Json = json;
		}
	}
}
