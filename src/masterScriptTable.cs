/*
 * A static table of named flags, seeded only with onCoopLobby. Indexing any other key throws.
 */
using System.Collections.Generic;

public class masterScriptTable
{
	public class Value
	{
		public bool boolValue;
	}

	public static Dictionary<string, Value> values = new Dictionary<string, Value>() { { "onCoopLobby", new Value() } };
}
