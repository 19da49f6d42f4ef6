/*
 * Exercises the Lua layer at two levels: a bare LuaState that runs scripts, returns every value a
 * function gives, hands game objects and types across, and throws on script errors; and the shared
 * LuaEngine, which loads its helper and json scripts from the resources folder and, unlike
 * LuaState, does not throw when a script fails.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using LuaInterfaceWrapper;
using Xunit;

namespace Game.Tests
{
    // The Lua hotfix layer's backend: LuaInterfaceWrapper.LuaState over NLua (Lua 5.4), and LuaEngine with its default scripts.
    public class LuaStateTests
    {
        /// <summary>
        /// Takes a TimerCallback, calls it at once, then counts the call, so a Lua function passed
        /// to Take is checked to arrive as a working delegate.
        /// </summary>
        private class TimerTaker
        {
            public int calls;

            public void Take(GameCore.TimerCallback callback)
            {
                callback();
                calls++;
            }
        }

        [Fact]
        public void RunsScriptsAndCallsTheirFunctions()
        {
            LuaState lua = new LuaState();
            Assert.True(lua.IsAvalible);

            lua.DoString("function add(a, b) return a + b, 'sum' end");
            object[] results = lua.GetFunction("add").Call(2, 3);

            Assert.Equal(2, results.Length);
            // Lua 5.4 integer results come back as long, so 5 is compared as 5L.
            Assert.Equal(5L, results[0]);
            Assert.Equal("sum", results[1]);
            // An undefined global gives null here rather than an exception.
            Assert.Null(lua.GetFunction("missing"));

            lua.DoString("function nothing() end");
            Assert.Empty(lua.GetFunction("nothing").Call());
        }

        [Fact]
        public void ImportsGameTypesAndTurnsFunctionsIntoRegisteredDelegates()
        {
            LuaState lua = new LuaState();
            // Without this mapping, the Lua function passed to Take could not be turned into a
            // TimerCallback.
            lua.RegisterLuaDelegateType(typeof(GameCore.TimerCallback), Type.GetType("VoidCallbackEventArgsHandler, Assembly-CSharp"));
            TimerTaker taker = new TimerTaker();
            lua["taker"] = taker;

            lua.DoString("luanet.load_assembly('Assembly-CSharp') point = luanet.import_type('HotfixPoint').PageStart "
                + "fired = 0 taker:Take(function() fired = fired + 1 end)");

            Assert.Equal(HotfixPoint.PageStart, lua["point"]);
            Assert.Equal(1L, Convert.ToInt64(lua["fired"]));
            Assert.Equal(1, taker.calls);
        }

        [Fact]
        public void ScriptErrorsAreThrown()
        {
            LuaState lua = new LuaState();
            Assert.Throws<NLua.Exceptions.LuaScriptException>(() => lua.DoString("error('broken hotfix')"));
        }

        // The repository's Resources folder, for runs whose working folder lies outside the checkout.
        private static string RepoResources([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "Resources"));
        }

        [Fact]
        public void EngineRunsHelperAndJsonFirst()
        {
            // The folder is swapped only when Helper.lua is not found, before Instance is first
            // read.
            if (!File.Exists(Path.Combine(UnityEngine.EngineHost.ResourcesPath, "Lua", "Helper.lua")))
            {
                UnityEngine.EngineHost.ResourcesPath = RepoResources();
            }
            LuaEngine engine = LuaEngine.Instance;
            Assert.True(engine.IsAvalible);

            engine.Interpret("encoded = json.encode({ a = 1 }) decoded = json.decode('{\"k\":[1,2.5,\"s\"]}').k[2] "
                + "local_name = LuaHelper.ToString(luanet.import_type('GameCore.Local').Local_CN)");
            // The test goes on past this line, so Interpret does not rethrow script errors.
            engine.Interpret("error('only logged')");

            Assert.Equal("{\"a\":1}", engine.Interpreter["encoded"]);
            // Lua tables are indexed from 1, so k[2] is 2.5.
            Assert.Equal(2.5, engine.Interpreter["decoded"]);
            Assert.Equal("Local_CN", engine.Interpreter["local_name"]);
        }
    }
}
