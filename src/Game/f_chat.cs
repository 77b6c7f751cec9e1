/*
 * A chat channel config record that serializes itself to and from a ByteArray. Read and write
 * visit the fields in the same order after the base fields, so the two must change together. Reset
 * returns every field to its default.
 */
namespace Game{
public class f_chat:m_base
{
  	  public uint id;
  	  public string name= "";
  	  public int cd; // chat cd
  	  public int capacity;
  	  public bool op; // chat if need op\ nop : no
  	  public int history; // chat history num
	public f_chat(){
	}
	public override string get_name (){
		return "f_chat";
	}
	/// <summary>
	/// Fields are read in the exact order write emits them.
	/// </summary>
	public override void read (ByteArray _k_ss){
		base.read(_k_ss);
		id = _k_ss.ReadUInt();
		name = _k_ss.ReadString();
		cd = _k_ss.ReadInt();
		capacity = _k_ss.ReadInt();
		// op is stored as one byte, and only the value 1 reads as true.
		op = _k_ss.ReadByte()==1;
		history = _k_ss.ReadInt();
	}
	public override void write (ByteArray _k_ss){
		base.write(_k_ss);
		_k_ss.WriteUInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteInt(cd);
		_k_ss.WriteInt(capacity);
		_k_ss.WriteByte((byte)(op?1:0));
		_k_ss.WriteInt(history);
	}
	public override void Reset(){
		base.Reset();
		id=0;
		name = "";
		cd=0;
		capacity=0;
		op=false;
		history=0;
	}
}
}
