// Stand-in for the Unity engine's TextAsset: the text and bytes of a file under Resources (or in a bundle).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		string m_Text;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? string.Empty;
			m_Bytes = Encoding.UTF8.GetBytes(m_Text);
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes ?? new byte[0];
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					// UTF-8, with a byte order mark dropped.
					int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
					m_Text = Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
				}
				return m_Text;
			}
		}

		public byte[] bytes => m_Bytes;

		public override string ToString() => text;
	}
}
