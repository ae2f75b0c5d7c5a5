@echo off
rem Gives Everyone (SID S-1-1-0) full control of the folder passed as the first argument:
rem ScriptApplier keeps its logs and database backups there.
icacls "%~1" /grant *S-1-1-0:(OI)(CI)F /T /Q
