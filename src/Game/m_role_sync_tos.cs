/*
 * Role request with method 17 that sends profile fields in a fixed order. The order is: name, sex,
 * age, country, provice, city as 16 bits, longitude and latitude as doubles, and head_url. read,
 * write and Reset must list the fields in the same way.
 */
namespace Game
{
//协议名: m_role_sync_tos

public class m_role_sync_tos : m_role_tos
{
	public string name = "";
	public byte sex;
	public byte age;
	/// <summary>
	/// country starts at 255 rather than 0, so an unset country differs from the value 0.
	/// </summary>
	public byte country = 255;
	public byte provice;
	public ushort city;
	public double longitude;
	public double latitude;
	public string head_url = "";

	public	m_role_sync_tos()
	{
		method = 17;
	}

	public override string get_name()
	{
		return "m_role_sync_tos";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		name = _k_ss.ReadString();
		sex = (byte)_k_ss.ReadByte();
		age = (byte)_k_ss.ReadByte();
		country = (byte)_k_ss.ReadByte();
		provice = (byte)_k_ss.ReadByte();
		city = (ushort)_k_ss.ReadShort();
		longitude = (double)_k_ss.ReadDouble();
		latitude = (double)_k_ss.ReadDouble();
		head_url = _k_ss.ReadString();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteString(name);
		_k_ss.WriteByte(sex);
		_k_ss.WriteByte(age);
		_k_ss.WriteByte(country);
		_k_ss.WriteByte(provice);
		_k_ss.WriteShort((int)city);
		_k_ss.WriteDouble(longitude);
		_k_ss.WriteDouble(latitude);
		_k_ss.WriteString(head_url);
	}

	public override void Reset()
	{
		base.Reset();
		name = "";
		sex = 0;
		age = 0;
		// Reset puts country back to 255, the same starting value as the field initializer, not 0.
		country = 255;
		provice = 0;
		city = 0;
		longitude = 0;
		latitude = 0;
		head_url = "";
	}
	
	public static m_role_sync_tos Creator()
	{
		return new m_role_sync_tos();
	}
	
}
}
