# Usage: python3 prompt_keys.py <part folder> <keys.json>
# Lists the report keys of 008 (Prompts.Instance["..."], and the keys the report's inequality helpers look up) with
# the arguments their callers format into them, and the types of those arguments where the code declares them.
import re, os, sys, json, glob
src = sys.argv[1]
files = sorted(glob.glob(os.path.join(src, 'src', '*.cs')) + glob.glob(os.path.join(src, 'added', '*.cs')))
texts = {f: open(f).read() for f in files}
DECL = r'\b(double|int|long|string|float|bool|short|uint)(\[\])?\s+([A-Za-z_]\w*)\s*(?:[=;,){]|$)'
glob_decl = {}
for s in texts.values():
    for m in re.finditer(DECL, s, re.M):
        glob_decl.setdefault(m.group(3), set()).add(m.group(1) + (m.group(2) or ''))
def split_args(s, start):
    depth = 0; args = []; cur = ''; i = start; instr = False
    while i < len(s):
        c = s[i]
        if instr:
            cur += c
            if c == '\\': cur += s[i + 1]; i += 2; continue
            if c == '"': instr = False
        elif c == '"': instr = True; cur += c
        elif c in '([{': depth += 1; cur += c
        elif c in ')]}':
            if depth == 0:
                if cur.strip(): args.append(cur.strip())
                return args
            depth -= 1; cur += c
        elif c == ',' and depth == 0: args.append(cur.strip()); cur = ''
        else: cur += c
        i += 1
    return args
def arg_type(a, decl):
    if re.search(r'\((int|long|short|string)\)', a) or a.startswith('"'): return 'other'
    if re.search(r'\d\.\d|Math\.(Sqrt|Abs|Pow|Min|Max|PI|Sin|Cos|Tan|Round|Atan)', a): return 'double'
    ids = re.findall(r'[A-Za-z_]\w*', a)
    last = ids[-1] if ids else None
    for idn in ids:
        t = decl.get(idn) or (list(glob_decl[idn])[0] if len(glob_decl.get(idn, ())) == 1 else None)
        if t in ('double', 'double[]', 'float'): return 'double'
    return None
keys = {}
def add(k, args, decl, formatted):
    e = keys.setdefault(k, {'counts': [], 'args': {}})
    if formatted:
        e['counts'].append(len(args))
        for i, a in enumerate(args):
            e['args'].setdefault(str(i), []).append([a, arg_type(a, decl)])
for f, s in texts.items():
    decl = {}
    for m in re.finditer(DECL, s, re.M):
        decl.setdefault(m.group(3), m.group(1) + (m.group(2) or ''))
    for m in re.finditer(r'Prompts\.Instance\["([^"]+)"\]', s):
        before = s[max(0, m.start() - 80):m.start()]
        after = s[m.end():]
        if re.search(r'Format\s*\(\s*$', before):
            am = re.match(r'\s*,', after)
            add(m.group(1), split_args(s, m.end() + am.end()) if am else [], decl, True)
        else:
            add(m.group(1), [], decl, False)
    for m in re.finditer(r'(?:Inequality|InequalityWarningColors)\(\s*"([^"]+)"\s*,', s):
        args = split_args(s, m.end())
        e = keys.setdefault(m.group(1), {'counts': [], 'args': {}})
        e['counts'].append(len(args))
        for i, a in enumerate(args):
            e['args'].setdefault(str(i), []).append([a, 'double'])
for k in ('JCheckSlipResistantServiceability', 'JCheckSlipResistantUltimate', 'JCheck_WeldVer', 'JCheckWeld_Conditions'):
    keys.setdefault(k, {'counts': [], 'args': {}})
json.dump(keys, open(sys.argv[2], 'w'), indent=0, sort_keys=True)
print(len(keys), sum(1 for v in keys.values() if v['counts'] and min(v['counts']) > 0))
