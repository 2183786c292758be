#!/bin/sh
# Rebuilds the blank placeholder content into ../Content (see README). Needs the dotnet-mgcb
# tool (dotnet tool restore) with the arm64 native fixes of ../../../shared/PLATFORM.md.
set -e
cd "$(dirname "$0")"
python3 make_placeholders.py
# The SunBurn XML assets need the stand-in types; only their names matter, so any build will do.
[ -f ../../stubs/bin/Release/net10.0/Stubs.dll ] || (cd ../../stubs && dotnet build -c Release)
dotnet mgcb /@:Content.mgcb
python3 ../../../shared/tools/xact_placeholder.py ../Content --xgs sound.xgs \
  --xsb "Sound Bank.xsb" --xwb "Wave Bank.xwb" --category Default \
  --cues Ambiente reload cartucho sinbalas cerrojo logro sv98 gol m82a1 m40a3
