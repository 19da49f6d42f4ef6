-- JSON for the game's Lua scripts: json.encode(value) -> string, json.decode(string) -> value.
json = {}

local escapes = { ['"'] = '\\"', ['\\'] = '\\\\', ['\b'] = '\\b', ['\f'] = '\\f', ['\n'] = '\\n', ['\r'] = '\\r', ['\t'] = '\\t' }

local function encode_string(s)
    return '"' .. s:gsub('[%c"\\]', function(c)
        return escapes[c] or string.format('\\u%04x', c:byte())
    end) .. '"'
end

local function is_array(t)
    local n = 0
    for k in pairs(t) do
        if type(k) ~= 'number' or k <= 0 or k % 1 ~= 0 then
            return false
        end
        n = n + 1
    end
    for i = 1, n do
        if t[i] == nil then
            return false
        end
    end
    return true, n
end

function json.encode(v)
    local t = type(v)
    if v == nil then
        return 'null'
    elseif t == 'boolean' then
        return tostring(v)
    elseif t == 'number' then
        if v ~= v or v == math.huge or v == -math.huge then
            error('json.encode: cannot encode ' .. tostring(v))
        end
        if math.type(v) == 'integer' then
            return tostring(v)
        end
        return string.format('%.14g', v)
    elseif t == 'string' then
        return encode_string(v)
    elseif t == 'table' then
        local array, n = is_array(v)
        local parts = {}
        if array and n > 0 then
            for i = 1, n do
                parts[i] = json.encode(v[i])
            end
            return '[' .. table.concat(parts, ',') .. ']'
        end
        for k, item in pairs(v) do
            parts[#parts + 1] = encode_string(tostring(k)) .. ':' .. json.encode(item)
        end
        return '{' .. table.concat(parts, ',') .. '}'
    end
    error('json.encode: cannot encode a ' .. t)
end

local decode_value

local function skip(s, i)
    return s:find('[^ \t\r\n]', i) or #s + 1
end

local function decode_error(s, i, what)
    error(string.format('json.decode: %s at character %d', what, i))
end

local function decode_string(s, i)
    local parts = {}
    local j = i + 1
    while true do
        local c = s:sub(j, j)
        if c == '' then
            decode_error(s, i, 'unfinished string')
        elseif c == '"' then
            return table.concat(parts), j + 1
        elseif c == '\\' then
            local e = s:sub(j + 1, j + 1)
            local map = { b = '\b', f = '\f', n = '\n', r = '\r', t = '\t', ['"'] = '"', ['\\'] = '\\', ['/'] = '/' }
            if e == 'u' then
                local code = tonumber(s:sub(j + 2, j + 5), 16)
                if code == nil then
                    decode_error(s, j, 'bad \\u escape')
                end
                j = j + 6
                if code >= 0xD800 and code <= 0xDBFF and s:sub(j, j + 1) == '\\u' then
                    local low = tonumber(s:sub(j + 2, j + 5), 16)
                    if low and low >= 0xDC00 and low <= 0xDFFF then
                        code = 0x10000 + (code - 0xD800) * 0x400 + (low - 0xDC00)
                        j = j + 6
                    end
                end
                parts[#parts + 1] = utf8.char(code)
            elseif map[e] then
                parts[#parts + 1] = map[e]
                j = j + 2
            else
                decode_error(s, j, 'bad escape')
            end
        else
            parts[#parts + 1] = c
            j = j + 1
        end
    end
end

decode_value = function(s, i)
    i = skip(s, i)
    local c = s:sub(i, i)
    if c == '{' then
        local result = {}
        i = skip(s, i + 1)
        if s:sub(i, i) == '}' then
            return result, i + 1
        end
        while true do
            i = skip(s, i)
            if s:sub(i, i) ~= '"' then
                decode_error(s, i, 'expected a key')
            end
            local key
            key, i = decode_string(s, i)
            i = skip(s, i)
            if s:sub(i, i) ~= ':' then
                decode_error(s, i, "expected ':'")
            end
            result[key], i = decode_value(s, i + 1)
            i = skip(s, i)
            c = s:sub(i, i)
            i = i + 1
            if c == '}' then
                return result, i
            elseif c ~= ',' then
                decode_error(s, i - 1, "expected ',' or '}'")
            end
        end
    elseif c == '[' then
        local result = {}
        i = skip(s, i + 1)
        if s:sub(i, i) == ']' then
            return result, i + 1
        end
        while true do
            result[#result + 1], i = decode_value(s, i)
            i = skip(s, i)
            c = s:sub(i, i)
            i = i + 1
            if c == ']' then
                return result, i
            elseif c ~= ',' then
                decode_error(s, i - 1, "expected ',' or ']'")
            end
        end
    elseif c == '"' then
        return decode_string(s, i)
    elseif s:sub(i, i + 3) == 'true' then
        return true, i + 4
    elseif s:sub(i, i + 4) == 'false' then
        return false, i + 5
    elseif s:sub(i, i + 3) == 'null' then
        return nil, i + 4
    end
    local number = s:match('^-?%d+%.?%d*[eE]?[-+]?%d*', i)
    if number == nil or number == '' then
        decode_error(s, i, 'unexpected character')
    end
    return math.tointeger(tonumber(number)) or tonumber(number), i + #number
end

function json.decode(s)
    local value, i = decode_value(s, 1)
    i = skip(s, i)
    if i <= #s then
        decode_error(s, i, 'trailing characters')
    end
    return value
end

-- LuaEngine runs this file with DoString; scripts that `require 'json'` get the same table.
package.loaded['json'] = json

return json
