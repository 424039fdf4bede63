# Stand-in part of stubs/uno (LibreOffice's UNO .NET bindings): the UNO runtime of one bootstrapped context,
# Debian's python3-uno. Reads one <call object= method=> per line from stdin, invokes it on the UNO object of that
# number (0: the local component context) and writes one line back: the result or the UNO exception.
import os
import sys
import xml.etree.ElementTree as ET

protocol = os.fdopen(os.dup(1), 'w', encoding='utf-8')
os.dup2(2, 1)  # what LibreOffice's libraries print goes to stderr
import uno  # bootstraps Debian's UNO runtime (its uno.py names Debian's fundamentalrc)
from com.sun.star.beans import PropertyValue

objects = [uno.getComponentContext()]


def decode(e):
    if e.tag == 'any':
        return uno.Any(e.get('type'), decode(e[0]))
    if e.tag == 'PropertyValue':
        return PropertyValue(e.get('name'), 0, decode(e[0]), 0)
    if e.tag == 'seq':
        return tuple(decode(c) for c in e)
    if e.tag == 'object':
        return objects[int(e.get('value'))]
    if e.tag == 'boolean':
        return e.get('value') == 'true'
    if e.tag == 'long':
        return int(e.get('value'))
    return e.get('value')


def encode(v):
    if v is None:
        return ET.Element('void')
    if isinstance(v, bool):
        return ET.Element('boolean', value='true' if v else 'false')
    objects.append(v)
    return ET.Element('object', value=str(len(objects) - 1))


sys.stdin.reconfigure(encoding="utf-8")
for line in sys.stdin:
    call = ET.fromstring(line)
    try:
        result = encode(uno.invoke(objects[int(call.get('object'))], call.get('method'), tuple(decode(a) for a in call)))
    except Exception as e:
        result = ET.Element('exception', type=getattr(e, 'typeName', type(e).__name__), message=str(getattr(e, 'Message', e)))
    protocol.write(ET.tostring(result, encoding='unicode') + '\n')
    protocol.flush()
