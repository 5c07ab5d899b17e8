#!/bin/sh
# Stand-in for the conversion tool: starts the program built from stubs/BrivovexStandIn with the same arguments.
exec dotnet "$(dirname "$0")/../lib/BrivovexStandIn.dll" "$@"
