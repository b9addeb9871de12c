// Stand-in for the Unity engine (UnityEngine.Networking, UNet): in single play a NetworkBehaviour is
// a MonoBehaviour whose network callbacks are never called; the writer and reader write and read bytes.
using System.IO;

namespace UnityEngine.Networking
{
	public class NetworkWriter
	{
		readonly BinaryWriter m_Writer;
		readonly MemoryStream m_Stream = new MemoryStream();
		public NetworkWriter() { m_Writer = new BinaryWriter(m_Stream); }
		public void Write(int v) { m_Writer.Write(v); }
		public void Write(float v) { m_Writer.Write(v); }
		public void Write(bool v) { m_Writer.Write(v); }
		public void Write(string v) { m_Writer.Write(v ?? ""); }
		public void Write(Vector3 v) { m_Writer.Write(v.x); m_Writer.Write(v.y); m_Writer.Write(v.z); }
		public byte[] ToArray() { m_Writer.Flush(); return m_Stream.ToArray(); }
	}

	public class NetworkReader
	{
		readonly BinaryReader m_Reader;
		public NetworkReader(byte[] buffer) { m_Reader = new BinaryReader(new MemoryStream(buffer)); }
		public int ReadInt32() { return m_Reader.ReadInt32(); }
		public float ReadSingle() { return m_Reader.ReadSingle(); }
		public bool ReadBoolean() { return m_Reader.ReadBoolean(); }
		public string ReadString() { return m_Reader.ReadString(); }
		public Vector3 ReadVector3() { return new Vector3(m_Reader.ReadSingle(), m_Reader.ReadSingle(), m_Reader.ReadSingle()); }
	}

	public class NetworkBehaviour : MonoBehaviour
	{
		/// <summary>
		/// These three flags are fixed false here, whatever the object's state; in Unity they
		/// report whether the object is the local player, runs on a server or runs on a client.
		/// </summary>
		public bool isLocalPlayer { get { return false; } }
		public bool isServer { get { return false; } }
		public bool isClient { get { return false; } }
		public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
		public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
		public virtual void OnStartServer() { }
		public virtual void OnStartClient() { }
		public virtual void OnStartLocalPlayer() { }
	}

	public static class NetworkServer
	{
		public static bool SpawnObjects() { return false; }
	}
}
