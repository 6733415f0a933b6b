/*
 * Sells fixed currency bundles, chosen by index into ExchangeData.
 */
using System.Collections.Generic;
using UnityEngine;

public class Exchange {

	public static readonly List<KeyValuePair<int, int>> ExchangeData = new List<KeyValuePair<int, int>> () {
		new KeyValuePair<int, int> (200, 12000),
		new KeyValuePair<int, int> (300, 18500),
		new KeyValuePair<int, int> (500, 32000),
	};

	/// <summary>
	/// Returns -1 for a bad index, 1 when _jewel is short and 0 after trading; index 1 with 350
	/// jewels and 100 coins leaves 50 and 18600.
	/// </summary>
	public static int ExchangeWithGem (int _index, ref int _jewel, ref int _coin) {
		if (_index < 0 || _index >= ExchangeData.Count)
			return -1;

		if (_jewel >= ExchangeData [_index].Key) {
			_jewel -= ExchangeData [_index].Key;
			_coin += ExchangeData [_index].Value;
			return 0;
		} else 
			return 1;
		
	}
}
