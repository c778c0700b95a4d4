/*
 * Class holding a static object array and an empty static create method.
 */
using UnityEngine;

public class TestFactory
{
	private static object[] classes;

	public static void create(){
	}
}
