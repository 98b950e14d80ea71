#!/bin/sh
# Stand-in for the pinging service's "Start Service.bat", which installs and starts that service (not
# part of this project). It only leaves the InstallState file that Form1_Load looks for: under Mono,
# the file with that whole literal name in the program's current folder.
touch 'C:\Program Files\QRNA 2.0\qrna service.InstallState'
