-- Globals that every game script and hotfix script may use (LuaEngine runs this first in each Lua state).
luanet.load_assembly('UnityEngine')
luanet.load_assembly('Assembly-CSharp')

Debug = luanet.import_type('UnityEngine.Debug')
GameObject = luanet.import_type('UnityEngine.GameObject')
UIHandler = luanet.import_type('UIManager.UIHandler')
PrivateExtensions = luanet.import_type('PrivateExtensions')
NetworkCommand = luanet.import_type('NetworkFrame.NetworkCommand')

LuaHelper = {}

-- The name of an enum value (or any object's ToString), e.g. 'Local_CN'.
function LuaHelper.ToString(value)
    if value == nil then
        return 'nil'
    end
    if type(value) == 'userdata' then
        return value:ToString()
    end
    return tostring(value)
end
