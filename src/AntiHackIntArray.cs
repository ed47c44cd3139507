/// <summary>
/// A fixed-size int array kept XOR-ed with one key drawn for each instance. The save stores it
/// as the JSON array of ToJsonString and gives that string back to SetArray.
/// </summary>
public class AntiHackIntArray {

	private int m_key;
	private int[] m_arrValue;

	public AntiHackIntArray(int size)
	{
		m_key = System.Random.Shared.Next();
		m_arrValue = new int[size];
		for (int i = 0; i < size; i++)
		{
			SetAt(i, 0);
		}
	}

	public int GetSize()
	{
		return m_arrValue.Length;
	}

	public int At(int index)
	{
		return m_arrValue[index] ^ m_key;
	}

	public void SetAt(int index, int value)
	{
		m_arrValue[index] = value ^ m_key;
	}

	/// <summary>
	/// Copies values from index 0; entries past the end of values keep what they hold.
	/// </summary>
	public void SetAt(int[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			SetAt(i, values[i]);
		}
	}

	public void AddValue(int index, int value)
	{
		SetAt(index, At(index) + value);
	}

	public int[] ToIntArray()
	{
		int[] arr = new int[m_arrValue.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			arr[i] = At(i);
		}
		return arr;
	}

	public string ToJsonString()
	{
		return "[" + string.Join(",", ToIntArray()) + "]";
	}

	/// <summary>
	/// Reads the numbers between '[' and the first ']'.
	/// </summary>
	public void SetArray(string strJsonArray)
	{
		int begin = strJsonArray.IndexOf('[') + 1;
		string[] split = strJsonArray.Substring(begin, strJsonArray.IndexOf(']') - begin).Split(',');
		int[] values = new int[split.Length];
		for (int i = 0; i < split.Length; i++)
		{
			values[i] = int.Parse(split[i]);
		}
		SetAt(values);
	}
}
