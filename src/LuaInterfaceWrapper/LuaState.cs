/*
 * Wrappers that expose concrete LuaState and LuaFunction types and forward every call to an inner
 * implementation: LuaState builds a DefaultLuaState in its constructor, and LuaFunction wraps the
 * raw function object in a DefaultLuaFunction.
 */
using System;
using UnityEngine;

namespace LuaInterfaceWrapper
{
	public class LuaState : ILuaState {
		private ILuaState mLuaState;
		public LuaState() {
			mLuaState = new DefaultLuaState ();
		}
		public void DoString(string script){
			mLuaState.DoString (script);
		}

		public LuaFunction GetFunction(string funcName){
			return mLuaState.GetFunction (funcName);
		}

		public bool IsAvalible{
			// Availability is judged only by type: it is false exactly when the inner state is a
			// DummyLuaState.
			get { return !(mLuaState is DummyLuaState); }
		}

		public object this [string fieldName]{
			set {mLuaState[fieldName] = value;}
			get { return mLuaState[fieldName]; }
		}

		public void RegisterLuaDelegateType (Type delegateType, Type luaDelegateType){
			mLuaState.RegisterLuaDelegateType (delegateType, luaDelegateType);
		}
	}

	public class LuaFunction : ILuaFunction {
		private ILuaFunction mLuaFunction;

		public LuaFunction(object luaFunction) {
			mLuaFunction = new DefaultLuaFunction (luaFunction);
		}

		public object[] Call() {
			return mLuaFunction.Call ();
		}

		public object[] Call(params object[] args) {
			return mLuaFunction.Call (args);
		}
	}
}
