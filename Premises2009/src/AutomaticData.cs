using System.Windows.Forms;
using CWAccounting;
using Premises2009;
using GarleLia;

namespace Premises2009
{	
}
