#!/usr/bin/env python3
"""Developer helper: rebuilds Game.csproj's exclusion list and README.md's table of it. Starts from every file and drops, build by
build, each file that has a compile error, until the rest builds. Prints the files left out with their
first error. Usage: python3 .ci/exclusions.py [--keep]  (--keep starts from the current list)."""
import re, subprocess, sys, os
root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
proj = os.path.join(root, "Game.csproj")
text = open(proj).read()
block = re.compile(r"(<!-- Files that don't compile yet.*?-->\s*<ItemGroup>)(.*?)(</ItemGroup>)", re.S)
def write(files):
	body = "".join('\n\t\t<Compile Remove="%s" />' % f for f in sorted(files)) + "\n\t"
	open(proj, "w").write(block.sub(lambda m: m.group(1) + body + m.group(3), text))
current = set(re.findall(r'<Compile Remove="([^"]+)"', block.search(text).group(2)))
excluded = set(current) if "--keep" in sys.argv else set()
reasons = {}
while True:
	write(excluded)
	out = subprocess.run(["dotnet", "build", proj, "-nologo", "-v:q", "-clp:NoSummary"], cwd=root, capture_output=True, text=True).stdout
	errs = re.findall(r"^(/.*?\.cs)\(\d+,\d+\): error (CS\d+: .*?) \[", out, re.M)
	new = set()
	for path, msg in errs:
		rel = os.path.relpath(path, root)
		if rel.startswith("stubs/"):
			print(out); sys.exit("errors in stubs/")
		if rel not in excluded:
			new.add(rel); reasons.setdefault(rel, msg)
	if not new:
		if "error" in out and "Build FAILED" in out:
			print(out); sys.exit("build failed")
		break
	excluded |= new
	print("excluded %d (+%d)" % (len(excluded), len(new)), file=sys.stderr)
rows = ["| %s | %s |" % (f, reasons.get(f, "kept from the earlier list").replace("|", "/")) for f in sorted(excluded)]
readme = os.path.join(root, "README.md")
r = open(readme).read()
r = re.sub(r"(<!-- exclusions -->\n).*?(<!-- /exclusions -->)", lambda m: m.group(1) + "| file | first error |\n|---|---|\n" + "\n".join(rows) + "\n" + m.group(2), r, flags=re.S)
open(readme, "w").write(r)
print("\n".join(rows))
