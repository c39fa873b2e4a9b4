/*
 * Queued message made of a type string plus untyped lists of floats, ints and strings.
 */
using UnityEngine;
using System.Collections;

public class s_message  {
	public string m_type;
	public ArrayList m_floats = new ArrayList ();
	public ArrayList m_ints = new ArrayList ();
	public ArrayList m_string = new ArrayList ();
}
