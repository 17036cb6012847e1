namespace GarleLia
{
	using System.Windows.Forms;
	using GarleLia;
}
