/*
 * Finds named attachment points under a game object and stores them in an array indexed by
 * e_SocketType. Init must run before any getter, because it allocates the array the getters index.
 * It scans every Transform beneath the owner, including the owner itself, and matches each name
 * case-insensitively against fixed socket names. Each matched socket's local scale is then reset
 * to one. Sockets that are not found stay null, and GetSocket returns null for them. Because the
 * type is a struct whose array is a reference, copies made after Init share the same socket array.
 */
using UnityEngine;

namespace ObjectDefine
{
    public struct ObjectSocketInfo
    {
        public Transform[] m_Socket;

        /// <summary>
        /// Drops the array reference so Init always fills a fresh array. Copies taken earlier keep
        /// the old one.
        /// </summary>
        private void Release()
        {
            m_Socket = null;
        }

        public void Init(GameObject OwnerObject)
        {
            Release();

            // Sized to e_SocketType.Max so every socket enum value below Max has a slot, even when
            // the model lacks that socket.
            m_Socket = new Transform[(int)e_SocketType.Max];
        
            // This overload skips inactive children, so sockets under disabled objects are not
            // found.
            Transform[] Sockets = OwnerObject.GetComponentsInChildren<Transform>();
            if (Sockets != null)
            {
                foreach (Transform Socket in Sockets)
                {
                    // Names are lowercased first, so "Socket_Head" and "socket_head" both match.
                    // If two transforms share a name, the one visited later overwrites the earlier
                    // one, and unmatched names are ignored.
                    switch (Socket.name.ToLower())
                    {
                        case "socket_head":
                            m_Socket[(int)e_SocketType.Head] = Socket;
                            break;
                        case "socket_body":
                            m_Socket[(int)e_SocketType.Body] = Socket;
                            break;
                        case "socket_breast_l":
                            m_Socket[(int)e_SocketType.Breast_L] = Socket;
                            break;
                        case "socket_breast_r":
                            m_Socket[(int)e_SocketType.Breast_R] = Socket;
                            break;
                        case "socket_center":
                            m_Socket[(int)e_SocketType.Center] = Socket;
                            break;
                        case "socket_hip":
                            m_Socket[(int)e_SocketType.Hip] = Socket;
                            break;
                        case "socket_hand_l":
                            m_Socket[(int)e_SocketType.Hand_L] = Socket;
                            break;
                        case "socket_hand_r":
                            m_Socket[(int)e_SocketType.Hand_R] = Socket;
                            break;
                        case "socket_elbow_l":
                            m_Socket[(int)e_SocketType.Elbow_L] = Socket;
                            break;
                        case "socket_elbow_r":
                            m_Socket[(int)e_SocketType.Elbow_R] = Socket;
                            break;
                        case "socket_knee_l":
                            m_Socket[(int)e_SocketType.Knee_L] = Socket;
                            break;
                        case "socket_knee_r":
                            m_Socket[(int)e_SocketType.Knee_R] = Socket;
                            break;
                        case "socket_back":
                            m_Socket[(int)e_SocketType.Back] = Socket;
                            break;
                        case "socket_foot_l":
                            m_Socket[(int)e_SocketType.Foot_L] = Socket;
                            break;
                        case "socket_foot_r":
                            m_Socket[(int)e_SocketType.Foot_R] = Socket;
                            break;
                        case "socket_headon":
                            m_Socket[(int)e_SocketType.HeadOn] = Socket;
                            break;
                        case "socket_weapon_l":
                            m_Socket[(int)e_SocketType.Weapon_L] = Socket;
                            break;
                        case "socket_weapon_r":
                            m_Socket[(int)e_SocketType.Weapon_R] = Socket;
                            break;
                    }
                }
            }

            // Forces each found socket's own scale to 1, so only its parents' scale still applies
            // to anything attached under it.
            for (int i = 0; i < (int)e_SocketType.Max; ++i)
                if(m_Socket[i] != null)
                    m_Socket[i].localScale = Vector3.one;
        }

        public bool GetIsSocketNull(e_SocketType Socket)
        {
            // Throws if called before Init, because m_Socket is still null.
            return m_Socket[(int)Socket] == null ? true : false;
        }

        public Transform GetSocket(e_SocketType Socket)
        {
            if (GetIsSocketNull(Socket))
                return null;

            return m_Socket[(int)Socket];
        }

        /// <summary>
        /// Returns the internal array itself, not a copy, so writing to it changes the sockets this
        /// struct reports.
        /// </summary>
        public Transform[] GetSocketAll()
        {
            return m_Socket;
        }
    }
}
