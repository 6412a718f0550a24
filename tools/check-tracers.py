#!/usr/bin/env python3
"""List every KnownTracer.X / TracingLevel.X whose member X its enum does not declare.

Usage: python3 tools/check-tracers.py [ROOT]   (exit 1 if any are found)
"""
import os, re, sys

root = sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(os.path.abspath(__file__)), '..')
NO_COMMENTS = re.compile(r'//[^\n]*|/\*.*?\*/', re.S)

def members(path, enum):
    body = re.search(r'\benum\s+%s\s*\{(.*?)\}' % enum, NO_COMMENTS.sub('', open(path, encoding='utf-8-sig').read()), re.S).group(1)
    return {m.group(1) for m in re.finditer(r'(?:^|,)\s*([A-Za-z_]\w*)', body)}

def enums(*paths):
    return {e: members(os.path.join(root, p), e) for e, p in zip(('KnownTracer', 'TracingLevel'), paths)}

COMMON = enums('021_BELROBEXCommon/src/Common.cs', '021_BELROBEXCommon/src/Common.cs')
DART = enums('075_BELROBEXSNMPDART/src/KnownTracer.cs', '075_BELROBEXSNMPDART/src/TracingLevel.cs')

found = []
for dirpath, dirnames, filenames in os.walk(root):
    dirnames[:] = sorted(d for d in dirnames if not d.startswith('.'))
    for name in sorted(f for f in filenames if f.endswith('.cs')):
        path = os.path.join(dirpath, name)
        text = open(path, encoding='utf-8-sig').read()
        dart = re.search(r'^\s*(namespace\s+BELROBEX\.SNMP\.DART\b|using\s+BELROBEX\.SNMP\.DART\s*;)', text, re.M)
        # enum names plus any `using Alias = ...KnownTracer;` / `...TracingLevel;`
        names = {'KnownTracer': 'KnownTracer', 'TracingLevel': 'TracingLevel'}
        for alias, enum in re.findall(r'\busing\s+(\w+)\s*=\s*[\w.]*\b(KnownTracer|TracingLevel)\s*;', text):
            names[alias] = enum
        use = re.compile(r'([\w.]*?)\b(%s)\s*\.\s*([A-Za-z_]\w*)' % '|'.join(map(re.escape, names)))
        for lineno, line in enumerate(text.split('\n'), 1):
            if re.match(r'\s*using\s+[\w.]+\s*(=\s*[\w.]+\s*)?;', line):  # using directive / alias
                continue
            for m in use.finditer(line):
                enum = names[m.group(2)]
                decl = (DART if dart and 'Common.' not in m.group(1) or 'DART.' in m.group(1) else COMMON)[enum]
                if m.group(3) not in decl:
                    found.append('%s:%d: %s.%s' % (os.path.relpath(path, root), lineno, enum, m.group(3)))

for item in found:
    print(item)
print('%d undeclared KnownTracer/TracingLevel member use(s)' % len(found))
sys.exit(1 if found else 0)
