/*
 * Static helpers for nested Hashtables: merge builds a new combined table, and two recursive
 * depth-first searches report whether a key exists anywhere or which table holds it.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;

public class HashtableUtil : MonoBehaviour
{
	public HashtableUtil ()
	{
	}
	public static Hashtable merge (Hashtable one, Hashtable two)
	{
		// Entries from one win; a key from two is copied only when it is absent in t or mapped to
		// null there.
		Hashtable t = new Hashtable(one);
		foreach (var key in two.Keys)
		{
			if(t[key] == null)
			t[key]=two[key];
		}
		return t;
	}
	
	//检测这个Hashtable中是否存在某个key
	public static bool getHastableValue(Hashtable spriteHt,string keyName)
	{
		foreach (var obj in spriteHt) {
		if (obj.GetType() == typeof(System.Collections.DictionaryEntry)) {
			var entry = (System.Collections.DictionaryEntry)obj;
			if (entry.Key.ToString().Equals (keyName)) {
				return true;
			}
			// Only non-null values of exact type Hashtable are searched; keys match by ToString text.
			if (entry.Value != null && entry.Value.GetType () == typeof(Hashtable)) {
				var ht = (Hashtable)entry.Value;
				if (getHastableValue (ht, keyName)) {
					return true;
				}
			}
		}
		}
		return false;
	}
	
	//检测这个Hashtable中是否存在某个key
	public static Hashtable getHastableOfKey(Hashtable spriteHt,string keyName)
	{
		foreach (var obj in spriteHt) {
			if (obj.GetType() == typeof(System.Collections.DictionaryEntry)) {
				var entry = (System.Collections.DictionaryEntry)obj;
				if (entry.Key.ToString().Equals (keyName)) {
					return spriteHt;
				}
				if (entry.Value != null && entry.Value.GetType () == typeof(Hashtable)) {
					var ht = (Hashtable)entry.Value;
					// Recursion happens per entry in enumeration order, so a nested match may be
					// returned before a later top-level key; null means no table holds it.
					var found = getHastableOfKey (ht, keyName);
					if (found != null) {
						return found;
					}
				}
			}
		}
		return null;
	}


}
