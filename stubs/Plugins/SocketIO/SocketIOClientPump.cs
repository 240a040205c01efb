// Part of the socket.io client stand-in: a hidden GameObject whose Update runs, on the main thread, the callbacks
// that the clients' background connections queued.
using System.Collections.Generic;
using UnityEngine;

namespace SocketIOClient
{
	internal class SocketIOClientPump : MonoBehaviour
	{
		static readonly List<Client> clients = new List<Client>();
		static SocketIOClientPump instance;

		internal static void Register(Client client)
		{
			lock (clients)
			{
				if (!clients.Contains(client))
					clients.Add(client);
			}
			if (instance == null)
			{
				GameObject go = new GameObject("SocketIOClientPump");
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<SocketIOClientPump>();
			}
		}

		internal static void Unregister(Client client)
		{
			lock (clients)
				clients.Remove(client);
		}

		void Update()
		{
			Client[] current;
			lock (clients)
				current = clients.ToArray();
			foreach (Client client in current)
				client.DeliverQueued();
		}
	}
}
