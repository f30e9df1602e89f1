/*
 * Exercises the MessageBus signals from the inspector. init0 joins one method from each of five
 * test objects to outOfBounds, changeEnds and bounce, mixing add and addOnce. Ticking dispatchb
 * runs one dispatch of each signal on the next Update, and ticking removeAll clears the bus. Each
 * flag is reset once it is handled, so one tick does one action.
 */
using UnityEngine;

using System;
using Boo.Lang;

[Serializable]
public class Test : MonoBehaviour
{
	public bool dispatchb;
	public bool removeAll;

	private MessageBus messageBus;

	public Test(){
		// The bus is built in the constructor, so it exists before Start calls init0.
		messageBus = new MessageBus();
	}
		
	public virtual void Start(){
		init0();
	}

	public virtual void Awake(){}

	public virtual void Update(){

		if(dispatchb){
			dispatchb = false;
			dispatch();
		}
		if(removeAll){
			messageBus.removeAll();
			removeAll = false;
		}

	}

	public virtual void init0(){
		TestClass0 tc0 = new TestClass0();
		TestClass1 tc1 = new TestClass1();
		TestClass2 tc2 = new TestClass2();
		TestClass3 tc3 = new TestClass3();
		TestClass4 tc4 = new TestClass4();

		// tc1 alone is once here: the first dispatch logs five func0 lines, and later dispatches
		// log four.
		messageBus.outOfBounds.add(new CallableDelegate((Action)tc0.func0));
		messageBus.outOfBounds.addOnce(new CallableDelegate((Action)tc1.func0));
		messageBus.outOfBounds.add(new CallableDelegate((Action)tc2.func0));
		messageBus.outOfBounds.add(new CallableDelegate((Action)tc3.func0));
		messageBus.outOfBounds.add(new CallableDelegate((Action)tc4.func0));
		
		// tc1 and tc4 are once here: the first dispatch logs five func1(True) lines, and later
		// dispatches log three.
		messageBus.changeEnds.add(new CallableDelegate((Action<bool>)tc0.func1));
		messageBus.changeEnds.addOnce(new CallableDelegate((Action<bool>)tc1.func1));
		messageBus.changeEnds.add(new CallableDelegate((Action<bool>)tc2.func1));
		messageBus.changeEnds.add(new CallableDelegate((Action<bool>)tc3.func1));
		messageBus.changeEnds.addOnce(new CallableDelegate((Action<bool>)tc4.func1));

		// tc0 alone is once here: five func3 lines on the first dispatch, and four after that.
		messageBus.bounce.addOnce(new CallableDelegate((Action<string, Point3d, Vector3>)tc0.func3));
		messageBus.bounce.add(new CallableDelegate((Action<string, Point3d, Vector3>)tc1.func3));
		messageBus.bounce.add(new CallableDelegate((Action<string, Point3d, Vector3>)tc2.func3));
		messageBus.bounce.add(new CallableDelegate((Action<string, Point3d, Vector3>)tc3.func3));
		messageBus.bounce.add(new CallableDelegate((Action<string, Point3d, Vector3>)tc4.func3));
    }

	public virtual void dispatch(){
		messageBus.outOfBounds.dispatch();
		messageBus.changeEnds.dispatch(true);
		// Dispatch order sets log order: all outOfBounds listeners run first, then changeEnds,
		// then bounce.
		messageBus.bounce.dispatch("success", new Point3d(9, 1, 1), new Vector3(3, 9, 1));
	}
} 
