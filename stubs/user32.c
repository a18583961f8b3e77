/*
 * Stand-in for the two user32.dll calls of BradeRa (MainForm.GetSystemMetrics and
 * MainForm.ShowWindowAsync), which Linux lacks. Built by src/BradeRa.csproj off Windows and
 * placed next to BradeRa.exe as libuser32.so and libUser32.so, the names Mono probes.
 * This machine is no Media Center, and there are no other windows to restore.
 */

int GetSystemMetrics(int nIndex)
{
	return 0;
}

int ShowWindowAsync(void *hWnd, int swCommand)
{
	return 0;
}
