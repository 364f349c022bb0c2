#!/usr/bin/env bash
# Starts the installer off Windows, passing on its switches, on a fresh copy of the sample machine in
# stubs/sample (disk 0 filled by C:, an empty USB disk 1) with the payload files in place; under
# xvfb-run when there is no display. Usage: stubs/run-sample.sh [-s] [-usb] [-hdd] [-nocopy] [-hpbu]
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=$here/../src/Installer/bin/Debug/net48
dotnet build "$here/../src/Installer/Installer.csproj" -nologo -v q
machine=$(mktemp -d "${TMPDIR:-/tmp}/installer-machine.XXXXXX")
cp -r "$here/sample/." "$machine"
cd "$machine"
for file in SystemDiags.efi SystemDiags.sig SystemDiags.s09 SystemDiags32.efi SystemDiags32.sig SystemDiags32.s09 \
            HpBiosUpdate.efi HpBiosUpdate.sig HpBiosUpdate.s09 HpBiosUpdate32.efi HpBiosUpdate32.sig HpBiosUpdate32.s09 \
            CryptRSA.efi CryptRSA32.efi; do
    echo "$file" > "c:\\windows\\MellaDor\\$file"
done
set +e
display=; [ -n "${DISPLAY-}" ] || display="xvfb-run -a"
PATH=$out:$PATH SystemDrive=C: $display mono "$out/Installer.exe" "$@"
code=$?
echo "Installer exit code $code. The machine, the installed files and c:\\windows\\MellaDor\\Installer.log are in $machine"
exit $code
