#!/bin/sh
# Stand-in for the temperature meter: a pseudo-terminal linked at PORT (socat) that prints each
# line the meter receives. Usage: stubs/meter.sh PORT
exec socat -u "pty,raw,echo=0,link=$1" STDOUT
