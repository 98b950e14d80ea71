#!/bin/sh
# Stand-in for the pinging service's "Stop Service.bat", which stops and uninstalls that service (not
# part of this project). It only removes the InstallState file that "Start Service.bat" leaves.
rm -f 'C:\Program Files\QRNA 2.0\qrna service.InstallState'
