# Stand-in for VMware PowerCLI; see VMware.PowerCLI.psm1
@{
    RootModule        = 'VMware.PowerCLI.psm1'
    ModuleVersion     = '13.3.0'
    GUID              = '5a2f7e3c-6f0b-4c61-9d2e-1b9a4c7e8d10'
    Description       = 'Stand-in for VMware PowerCLI, answered from the vCenter stand-in''s server files'
    FunctionsToExport = @('Connect-VIServer', 'Get-VM', 'Get-HardDisk', 'Get-SpbmEntityConfiguration')
}
