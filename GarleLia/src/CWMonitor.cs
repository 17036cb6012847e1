namespace GarleLia
{
	using System.Windows.Forms;
	using CWSystem2;
}
