// The parts' files use these namespaces without naming them, as under the SDK's implicit usings.
global using System;
global using System.Collections.Generic;
global using System.Linq;
