/// <summary>
/// An int kept XOR-ed with a key drawn for each instance, so the plain value never sits in memory
/// for a memory scanner to find.
/// </summary>
public class AntiHackInt {

	private int m_key;
	private int m_value;

	public AntiHackInt(int value)
	{
		m_key = System.Random.Shared.Next();
		Int = value;
	}

	public int Int
	{
		get { return m_value ^ m_key; }
		set { m_value = value ^ m_key; }
	}
}
