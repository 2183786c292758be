#!/bin/sh
# Rebuilds ../Content/material.xnb from material.xml (run `dotnet tool restore` in the repo root first).
cd "$(dirname "$0")" && dotnet build ../../ModelData.csproj -c Release && dotnet mgcb /outputDir:../Content /intermediateDir:/tmp/modeldata-example-obj /platform:DesktopGL /profile:Reach /reference:../../bin/Release/net10.0/ModelData.dll /importer:XmlImporter /processor:PassThroughProcessor /build:material.xml
