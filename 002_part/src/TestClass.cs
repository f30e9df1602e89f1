/*
 * Five listener classes that differ only in the class name they log, along with the method and its
 * arguments. Test joins them to MessageBus signals so the log shows call order and once-only
 * removal. func0 to func3 take nothing, a bool, an int and a bool, and a string, a Point3d and a
 * Vector3.
 */
using UnityEngine;
using System;

/// <summary>
/// Joined once on bounce only, so its func3 logs on the first dispatch alone.
/// </summary>
[Serializable]
public class TestClass0
{
	public virtual void func0(){
		Debug.Log("TestClass0.func0()");
	}
		
	public virtual void func1(bool p0){
		// The bool is printed as True or False.
		Debug.Log("TestClass0.func1("+p0+")");
	}
		
	public virtual void func2(int p0, bool p1){
		Debug.Log("TestClass0.func2( "+p0+", "+p1+" )");
	}
		
	public virtual void func3(string p0, Point3d p1, Vector3 p2){
		// Point3d is turned into a Vector3 only for printing, with each coordinate cast to float.
		Debug.Log("TestClass0.func3( "+p0+", "+new Vector3((float)p1.x, (float)p1.y, (float)p1.z)+", "+p2+" )");
	}
}

/// <summary>
/// Joined with addOnce on outOfBounds and changeEnds, so its func0 and func1 log only on the first
/// dispatch.
/// </summary>
[Serializable]
public class TestClass1
{
	public virtual void func0(){
		Debug.Log("TestClass1.func0()");
	}
		
	public virtual void func1(bool p0){
		Debug.Log("TestClass1.func1("+p0+")");
	}
		
	public virtual void func2(int p0, bool p1){
		Debug.Log("TestClass1.func2( "+p0+", "+p1+" )");
	}
		
	public virtual void func3(string p0, Point3d p1, Vector3 p2){
		Debug.Log("TestClass1.func3( "+p0+", "+new Vector3((float)p1.x, (float)p1.y, (float)p1.z)+", "+p2+" )");
	}
}

/// <summary>
/// Joined with add on every signal, so it logs on every dispatch until removeAll.
/// </summary>
[Serializable]
public class TestClass2
{
	public virtual void func0(){
		Debug.Log("TestClass2.func0()");
	}
		
	public virtual void func1(bool p0){
		Debug.Log("TestClass2.func1("+p0+")");
	}
		
	public virtual void func2(int p0, bool p1){
		Debug.Log("TestClass2.func2( "+p0+", "+p1+" )");
	}
		
	public virtual void func3(string p0, Point3d p1, Vector3 p2){
		Debug.Log("TestClass2.func3( "+p0+", "+new Vector3((float)p1.x, (float)p1.y, (float)p1.z)+", "+p2+" )");
	}
}

/// <summary>
/// Joined the same way as TestClass2, so the two always log next to each other.
/// </summary>
[Serializable]
public class TestClass3
{
	public virtual void func0(){
		Debug.Log("TestClass3.func0()");
	}
		
	public virtual void func1(bool p0){
		Debug.Log("TestClass3.func1("+p0+")");
	}
		
	public virtual void func2(int p0, bool p1){
		Debug.Log("TestClass3.func2( "+p0+", "+p1+" )");
	}
		
	public virtual void func3(string p0, Point3d p1, Vector3 p2){
		Debug.Log("TestClass3.func3( "+p0+", "+new Vector3((float)p1.x, (float)p1.y, (float)p1.z)+", "+p2+" )");
	}
}

/// <summary>
/// Joined once on changeEnds only, so func1 logs just the first time while func0 and func3 log
/// every time.
/// </summary>
[Serializable]
public class TestClass4
{
	public virtual void func0(){
		Debug.Log("TestClass4.func0()");
	}
		
	public virtual void func1(bool p0){
		Debug.Log("TestClass4.func1("+p0+")");
	}
		
	public virtual void func2(int p0, bool p1){
		Debug.Log("TestClass4.func2( "+p0+", "+p1+" )");
	}
		
	public virtual void func3(string p0, Point3d p1, Vector3 p2){
		Debug.Log("TestClass4.func3( "+p0+", "+new Vector3((float)p1.x, (float)p1.y, (float)p1.z)+", "+p2+" )");
	}
}
