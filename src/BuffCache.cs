/*
 * Holds template buffs and returns a copy of the first one matching a type, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffCache : MonoBehaviour {
	public List<Buff> buffList = new List<Buff>();

	public Buff GetBuff(Buff.Type type) {
		foreach(Buff buff in buffList) {
			if(buff.type == type) {
				return buff.Clone() as Buff;
			}
		}
		return null;
	}
}
