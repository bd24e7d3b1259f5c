# Sourced by .ci/run and the start command: where the runs find the registry, the ODBC data sources and paths.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
export MONO_REGISTRY_PATH=$root/.local/registry
export ODBCINI=$root/.local/odbc.ini
export MONO_IOMAP=all
