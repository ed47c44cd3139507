/// <summary>
/// A long kept XOR-ed with a key drawn for each instance, as AntiHackInt does for int.
/// </summary>
public class AntiHackLong {

	private long m_key;
	private long m_value;

	public AntiHackLong(long value)
	{
		m_key = System.Random.Shared.NextInt64();
		Long = value;
	}

	public long Long
	{
		get { return m_value ^ m_key; }
		set { m_value = value ^ m_key; }
	}
}
